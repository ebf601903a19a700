using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace MelroNix.Tests
{
    public class NativeTests
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCTW
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref COPYDATASTRUCTW lParam);

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string psz1, string psz2);

        private class Receiver : Form
        {
            public string Received;
            public IntPtr Sender;

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x4A)
                {
                    var data = (COPYDATASTRUCTW)m.GetLParam(typeof(COPYDATASTRUCTW));
                    Received = Marshal.PtrToStringUni(data.lpData, data.cbData / 2);
                    Sender = m.WParam;
                    m.Result = (IntPtr)7;
                    return;
                }
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void CopyDataReachesTheOtherWindowAndAnswers()
        {
            AcadStub.Native.NativeBridge.Register();
            using (var sender = new Form())
            using (var receiver = new Receiver())
            {
                var data = new COPYDATASTRUCTW { dwData = (IntPtr)5, cbData = 6, lpData = Marshal.StringToBSTR("abc") };
                Assert.Equal(7, SendMessage(receiver.Handle, 0x4A, sender.Handle, ref data));
                Assert.Equal("abc", receiver.Received);
                Assert.Equal(sender.Handle, receiver.Sender);
            }
        }

        [Fact]
        public void StrCmpLogicalWOrdersNumbersByValue()
        {
            Assert.True(StrCmpLogicalW("a2", "a10") < 0);
            Assert.True(StrCmpLogicalW("A10", "a9") > 0);
            Assert.Equal(0, StrCmpLogicalW("Sheet-02", "sheet-2"));
        }
    }
}
