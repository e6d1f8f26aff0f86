// Stand-in of the PushSharp.Client library (GCM push on Android): registering and unregistering the phone with
// the push service; the app's push handler service (a PushHandlerServiceBase) is told the outcome.
using System;
using System.Linq;
using Android.Content;

namespace PushSharp.Client
{
    public static class PushClient
    {
        /// <summary>
        /// Does nothing, as does CheckManifest below; in PushSharp.Client these checks throw when
        /// the device lacks push support or the manifest lacks the needed entries.
        /// </summary>
        public static void CheckDevice(Context context) { }

        public static void CheckManifest(Context context) { }

        /// <summary>The phone's push registration id, empty while it is not registered.</summary>
        public static string GetRegistrationId(Context context) =>
            context.GetSharedPreferences("push_client", FileCreationMode.Private).GetString("registration_id", string.Empty);

        /// <summary>
        /// The sender ids are ignored: the id stored and reported is the Firebase token, not one
        /// issued for these senders.
        /// </summary>
        public static void Register(Context context, params string[] senderIds)
        {
            var id = Firebase.Iid.FirebaseInstanceId.Instance.Token;
            context.GetSharedPreferences("push_client", FileCreationMode.Private).Edit().PutString("registration_id", id).Commit();
            Handler()?.OnRegistered(context, id);
        }

        public static void UnRegister(Context context)
        {
            var id = GetRegistrationId(context);
            context.GetSharedPreferences("push_client", FileCreationMode.Private).Edit().Remove("registration_id").Commit();
            Handler()?.OnUnRegistered(context, id);
        }

        static PushHandlerServiceBase Handler()
        {
            var type = Android.Host.Platform.AppAssembly?.GetTypes().FirstOrDefault(t => typeof(PushHandlerServiceBase).IsAssignableFrom(t) && !t.IsAbstract);
            return type == null ? null : (PushHandlerServiceBase)Activator.CreateInstance(type);
        }
    }

    public abstract class PushHandlerServiceBase : ContextWrapper
    {
        protected PushHandlerServiceBase(params string[] senderIds) { }
        protected internal abstract void OnRegistered(Context context, string registrationId);
        protected internal abstract void OnUnRegistered(Context context, string registrationId);
        protected internal abstract void OnMessage(Context context, Intent intent);
        protected internal virtual bool OnRecoverableError(Context context, string errorId) => true;
        protected internal abstract void OnError(Context context, string errorId);
    }

    public abstract class PushHandlerBroadcastReceiverBase<T> : BroadcastReceiver where T : PushHandlerServiceBase
    {
        public override void OnReceive(Context context, Intent intent) { }
    }
}
