// Stand-in for AutoCAD's Autodesk.AutoCAD.Runtime namespace: the plug-in interface and command attributes the host reads,
// the wrapper base of database objects and AutoCAD's exception.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { Flags = flags; }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(globalName, flags) { GroupName = groupName; }
        public string GlobalName { get; }
        public string GroupName { get; }
        public CommandFlags Flags { get; }
    }

    [Flags]
    public enum CommandFlags { Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPerspective = 8, NoMultiple = 16, NoTileMode = 32, NoPaperSpace = 64, Session = 0x200000 }

    /// <summary>Base of the objects that wrap native AutoCAD objects; here the "native pointer" is a handle into a table.</summary>
    public abstract class DisposableWrapper : IDisposable
    {
        private static readonly Dictionary<IntPtr, DisposableWrapper> live = new Dictionary<IntPtr, DisposableWrapper>();
        private static long next = 0x10000;
        private IntPtr pointer;
        private bool disposed;

        public IntPtr UnmanagedObject
        {
            get
            {
                if (disposed) return IntPtr.Zero;
                if (pointer == IntPtr.Zero)
                    lock (live) { pointer = new IntPtr(next += 16); live[pointer] = this; }
                return pointer;
            }
        }

        public bool IsNull => disposed;
        public bool IsDisposed => disposed;

        /// <summary>The wrapper whose UnmanagedObject is the given pointer (for native stand-ins calling back).</summary>
        public static DisposableWrapper FromUnmanaged(IntPtr pointer)
        {
            lock (live) return live.TryGetValue(pointer, out DisposableWrapper w) ? w : null;
        }

        public void Dispose()
        {
            if (disposed) return;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!KeepAlive)
            {
                disposed = true;
                lock (live) live.Remove(pointer);
            }
        }

        /// <summary>Database-resident objects stay valid after a wrapper is disposed, as in AutoCAD.</summary>
        protected virtual bool KeepAlive => false;
    }

    public enum ErrorStatus { OK = 0, NotApplicable = 3, InvalidInput = 5, KeyNotFound = 31, NullObjectId = 53, WasErased = 84, OnLockedLayer = 137, FileNotFound = 110, InvalidPlotArea = 350, UserBreak = 370, NotImplementedYet = 4 }

    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.NotApplicable) { }
        public Exception(ErrorStatus status) : base(status.ToString()) { ErrorStatus = status; }
        public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }
}
