/*
 * Holds preview and print options as public bool fields, each tagged with System.ComponentModel
 * attributes for category, description and default value; every initializer matches its
 * DefaultValue.
 */
using System.ComponentModel;

namespace CalsaTra
{
    /// <summary>
    /// 应用程序数据
    /// </summary>
    public class AppData
    {
        /// <summary>
        /// The only flag that starts true, so a new instance and a reset to DefaultValue agree.
        /// </summary>
        [Category("图纸预览"), Description("打印：以打印设置打印"), DefaultValue(true), Browsable(true), ReadOnly(false)]
        public bool clipboard = true;                   // 打印、剪贴板

        //选择集预览
        [Category("选择集预览"), Description("打印：白底"), DefaultValue(false), Browsable(true), ReadOnly(false)]
        public bool whitebackground = false;         // 打印：白底

        [Category("选择集预览"), Description("打印：黑字"), DefaultValue(false), Browsable(true), ReadOnly(false)]
        public bool blackforeground = false;           // 打印：黑字    

        [Category("选择集预览"), Description("打印：灰度"), DefaultValue(false), Browsable(true), ReadOnly(false)]
        public bool grayscale = false;  // 打印：灰度           
    }
}
