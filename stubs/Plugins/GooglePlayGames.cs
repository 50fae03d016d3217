// Stand-in for the Google Play Games plug-in (a sign-in and achievements service) and the native
// library behind it. Sign-in answers at the end of the frame that asks for it. Nobody is signed in
// unless a test or the start names a local player (localPlayerName); then sign-in succeeds with that
// name and each achievement report is recorded.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static string localPlayerName;
        public static readonly List<string> reported = new List<string>();

        public static PlayGamesPlatform Instance { get; private set; }

        bool signedIn;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public string userName { get { return signedIn ? localPlayerName : ""; } }

        public void Authenticate(Action<bool> callback)
        {
            Engine.answers.Add(() =>
            {
                signedIn = !string.IsNullOrEmpty(localPlayerName);
                callback(signedIn);
            });
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
            {
                reported.Add(achievementID);
                Debug.Log("Achievement reported: " + achievementID + " " + progress);
            }
            callback(signedIn);
        }

        /// <summary>
        /// Always an empty string in this stub, unlike the plug-in, which gives the signed-in
        /// player's image address.
        /// </summary>
        public string GetUserImageUrl() { return string.Empty; }

        /// <summary>
        /// Only logs in this stub; the plug-in opens its achievements screen.
        /// </summary>
        public void ShowAchievementsUI() { Debug.Log("Achievements UI shown"); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success = 0 }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc { }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum ResponseStatus { Valid = 1, ValidButStale = 2, InternalError = -2, NotAuthorized = -3, Timeout = -5 }
    }

    public static class VideoManager
    {
        /// <summary>
        /// Handles here are counters from 1 keyed into this dictionary, not native memory as in the
        /// plug-in.
        /// </summary>
        static readonly Dictionary<IntPtr, CommonErrorStatus.ResponseStatus> responses = new Dictionary<IntPtr, CommonErrorStatus.ResponseStatus>();
        static int next = 1;

        public static IntPtr NewResponse(CommonErrorStatus.ResponseStatus status)
        {
            IntPtr p = new IntPtr(next++);
            responses[p] = status;
            return p;
        }

        public static bool Holds(IntPtr response) { return responses.ContainsKey(response); }

        public static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self) { return responses[self.Handle]; }

        public static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            return responses[self.Handle] > 0 ? self.Handle : IntPtr.Zero;
        }

        public static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self) { responses.Remove(self.Handle); }
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class BaseReferenceHolder : IDisposable
    {
        IntPtr selfPointer;

        protected BaseReferenceHolder(IntPtr pointer) { selfPointer = pointer; }

        protected abstract void CallDispose(HandleRef selfPointer);

        protected HandleRef SelfPtr()
        {
            if (selfPointer == IntPtr.Zero) throw new InvalidOperationException("Attempted to use object after it was cleaned up");
            return new HandleRef(this, selfPointer);
        }

        public void Dispose()
        {
            if (selfPointer == IntPtr.Zero) return;
            CallDispose(SelfPtr());
            selfPointer = IntPtr.Zero;
        }
    }

    public class NativeVideoCapabilities : BaseReferenceHolder
    {
        NativeVideoCapabilities(IntPtr pointer) : base(pointer) { }

        /// <summary>
        /// Frees nothing in this stub; the plug-in releases the native object here.
        /// </summary>
        protected override void CallDispose(HandleRef selfPointer) { }

        public static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            return pointer == IntPtr.Zero ? null : new NativeVideoCapabilities(pointer);
        }
    }
}
