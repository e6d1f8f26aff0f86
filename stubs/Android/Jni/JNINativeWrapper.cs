// Stand-in for Android.Runtime.JNINativeWrapper: the bindings wrap their Java-to-managed callbacks
// with it. Here Java calls managed code by reflection (see JniDispatch), so the delegate is kept as is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg)
        {
            if (dlg == null)
                throw new ArgumentNullException(nameof(dlg));
            return dlg;
        }
    }
}
