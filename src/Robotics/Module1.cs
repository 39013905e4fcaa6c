/*
 * Answers the sensor's get and set operations for its settings, each on the operation's own
 * ResponsePort. Every public handler names one setting and passes to Write or Read, which go
 * through OakHid at the given device path. Write replies with an empty success response, Read
 * replies with the filled body, and either replies with a fault from mh when OakHid fails.
 */
using Microsoft.Dss.ServiceModel.Dssp;
using Oak;
using Robotics;

/// <summary>
/// Each setting is answered on its operation's ResponsePort, with a fault when the sensor does not answer.
/// </summary>
internal static class Module1
{
    public static void Oak_Initialize_a()
    {
        OakHid.Initialize();
    }

    /// <summary>
    /// Builds a fault that carries only the reason text.
    /// </summary>
    public static W3C.Soap.Fault mh(string reason)
    {
        return new W3C.Soap.Fault { Reason = reason };
    }

    private static void Write(DsspOperation<Oak_MagRSetting> operation, string devicePath, string name)
    {
        // The fault's reason is the operation's type name plus " failed", for example "SetLedMode
        // failed". The cast to object gives both branches one type.
        operation.ResponsePort.Post(OakHid.Set(devicePath, name, operation.Body.value_) ? new DefaultSubmitResponseType() : (object)mh(operation.GetType().Name + " failed"));
    }

    private static void Read(DsspOperation<Oak_MagRSetting> operation, string devicePath, string name)
    {
        // The value is stored before the check, so a failed read leaves value_ null, and a success
        // replies with this same body object.
        operation.Body.value_ = OakHid.Get(devicePath, name);
        operation.ResponsePort.Post(operation.Body.value_ != null ? operation.Body : (object)mh(operation.GetType().Name + " failed"));
    }

    public static void mi(SetReportMode operation, string devicePath) { Write(operation, devicePath, "ReportMode"); }
    public static void mj(GetReportMode operation, string devicePath) { Read(operation, devicePath, "ReportMode"); }
    public static void mk(SetLedMode operation, string devicePath) { Write(operation, devicePath, "LedMode"); }
    public static void ml(GetLedMode operation, string devicePath) { Read(operation, devicePath, "LedMode"); }
    public static void mm(SetReportRate operation, string devicePath) { Write(operation, devicePath, "ReportRate"); }
    public static void mn(GetReportRate operation, string devicePath) { Read(operation, devicePath, "ReportRate"); }
    public static void mo(SetSampleRate operation, string devicePath) { Write(operation, devicePath, "SampleRate"); }
    public static void mp(GetSampleRate operation, string devicePath) { Read(operation, devicePath, "SampleRate"); }
    public static void mq(SetUserDeviceName operation, string devicePath) { Write(operation, devicePath, "UserDeviceName"); }
    public static void mr(GetUserDeviceName operation, string devicePath) { Read(operation, devicePath, "UserDeviceName"); }
    /// <summary>
    /// The channel number is appended to the key, so channel 2 uses "UserChannelName2" and each
    /// channel keeps its own name; the default channel 0 uses "UserChannelName0".
    /// </summary>
    public static void ms(SetUserChannelName operation, string devicePath) { Write(operation, devicePath, "UserChannelName" + operation.Body.channel_); }
    public static void mt(GetUserChannelName operation, string devicePath) { Read(operation, devicePath, "UserChannelName" + operation.Body.channel_); }

    /// <summary>
    /// Overwrites the struct at s with the contents of the one at t.
    /// </summary>
    public static unsafe void ps(std.NativeStructOps* s, std.NativeStructOps* t)
    {
        *s = *t;
    }
}
