/*
 * Wraps a native pointer to a video capture-capabilities response. Status and capability data are
 * read through Cwrapper calls, and the matching native Dispose releases the pointer when the
 * holder is disposed.
 */
namespace GooglePlayGames.Native.PInvoke
{
    using System;
    using GooglePlayGames.Native.Cwrapper;
    using GooglePlayGames.OurUtils;
    using System.Runtime.InteropServices;



    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus()
        {
            return Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any positive status value counts as success.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            return  NativeVideoCapabilities.FromPointer(
                    Cwrapper.VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(IntPtr pointer)
        {
            // A zero pointer yields null, not a wrapper, so callers must check for null.
            if (pointer.Equals(IntPtr.Zero))
            {
                return null;
            }
            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
