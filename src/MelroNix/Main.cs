using System;
using Autodesk.AutoCAD.Runtime;

namespace MelroNix
{
    /// <summary>
    /// The plug-in's start: the host calls Initialize at NETLOAD.
    /// </summary>
    public class Main : IExtensionApplication
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }
    }
}
