// Stands in for Android.Telephony.TelephonyManager (Mono.Android): the extras of the phone-state broadcast
// (action android.intent.action.PHONE_STATE) - the call's state and the other party's number.
namespace Android.Telephony;

public class TelephonyManager : Java.Lang.Object
{
    public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";

    public static string ExtraState => "state";

    public static string ExtraIncomingNumber => "incoming_number";

    public static string ExtraStateIdle => "IDLE";

    public static string ExtraStateRinging => "RINGING";

    public static string ExtraStateOffhook => "OFFHOOK";
}
