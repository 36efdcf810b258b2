// Stand-in for DirectShowLib (the managed DirectShow wrapper the camera panel uses). There is no
// DirectShow here: no capture device is ever listed, and the filter graph can't be created (its COM
// class is not registered), so the camera panel shows its error and closes what it opened. Only the
// members the panel calls are present.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public static class PinCategory
    {
        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public enum OABool { False = 0, True = -1 }

    [Flags]
    public enum WindowStyle { Overlapped = 0, ClipSiblings = 0x04000000, ClipChildren = 0x02000000, Child = 0x40000000 }

    public enum EventCode { Complete = 0x01, UserAbort = 0x02, ErrorAbort = 0x03, Time = 0x04, Repaint = 0x05, SizeChanged = 0x0E }

    /// <summary>A capture device as the system lists it.</summary>
    public class DsDevice
    {
        public string Name { get; private set; }
        public string DevicePath { get; private set; }
        public IMoniker Mon { get; private set; }

        /// <summary>The devices of a category: none, there is no DirectShow.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            return new DsDevice[0];
        }
    }

    public static class DsError
    {
        public static void ThrowExceptionForHR(int hr)
        {
            if (hr < 0)
                System.Runtime.InteropServices.Marshal.ThrowExceptionForHR(hr);
        }
    }

    public interface IBaseFilter { }
    public interface IFilterGraph { int AddFilter(IBaseFilter pFilter, string pName); }
    public interface IGraphBuilder : IFilterGraph { }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int RenderStream(Guid PinCategory, Guid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }

    public interface IMediaControl
    {
        int Run();
        int StopWhenReady();
    }

    public interface IMediaEventEx
    {
        int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData);
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr Owner);
        int put_WindowStyle(WindowStyle WindowStyle);
        int put_Visible(OABool Visible);
        int GetMaxIdealImageSize(out int pWidth, out int pHeight);
        int SetWindowPosition(int Left, int Top, int Width, int Height);
        int NotifyOwnerMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);
    }

    /// <summary>The filter graph manager: its COM class is not registered here (no DirectShow), so creating it
    /// fails as it does on a system without DirectShow.</summary>
    public class FilterGraph
    {
        public FilterGraph() { throw new COMException("Class not registered: there is no DirectShow here.", unchecked((int)0x80040154)); }
    }

    public class CaptureGraphBuilder2 { }

    /// <summary>Registration of a graph in the running object table: nothing to register here.</summary>
    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph graph) { }
        public void Dispose() { }
    }
}
