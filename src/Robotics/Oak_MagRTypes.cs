/*
 * Declares the service state, the body shared by the setting operations and the operation types
 * themselves. The state keeps the device path and the last channel readings. update refreshes the
 * readings from the sensor's Channels entry, and initialize empties them. Because every setting
 * operation carries Oak_MagRSetting, Module1 handles them all through one Read and one Write.
 */
using System;
using System.Linq;

using Microsoft.Ccr.Core;
using Microsoft.Dss.ServiceModel.Dssp;
using Oak;

namespace Robotics
{
    public class Oak_MagRState
    {
        /// <summary>
        /// OakHid is asked at this path; it stays empty until a stored state sets it.
        /// </summary>
        public string devicePath_ = "";
        /// <summary>
        /// Starts as an empty array rather than null, so "no readings" is never null.
        /// </summary>
        public int[] channels_ = new int[0];

        /// <summary>
        /// Readings stored with the state are stale; the device path is kept.
        /// </summary>
        public void initialize()
        {
            channels_ = new int[0];
        }

        public bool update()
        {
            var channels = OakHid.Get(devicePath_, "Channels");
            if (channels == null)
            {
                // On failure the previous readings stay in channels_.
                return false;
            }
            // Empty entries are dropped, so repeated spaces add no numbers: "120  -45 300" gives
            // [120, -45, 300]. A word that is not an integer makes int.Parse throw instead of
            // returning false.
            channels_ = channels.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            return true;
        }
    }

    /// <summary>
    /// A mode, a rate or a name, and the channel a name is for.
    /// </summary>
    public class Oak_MagRSetting
    {
        /// <summary>
        /// Only the channel-name operations read this, and it defaults to 0.
        /// </summary>
        public int channel_;
        /// <summary>
        /// Null after a failed read.
        /// </summary>
        public string value_;
    }

    public class Oak_MagROperations : PortSet { }

    public class Get : DsspOperation<object> { }
    public class SetReportMode : DsspOperation<Oak_MagRSetting> { }
    public class GetReportMode : DsspOperation<Oak_MagRSetting> { }
    public class SetLedMode : DsspOperation<Oak_MagRSetting> { }
    public class GetLedMode : DsspOperation<Oak_MagRSetting> { }
    public class SetReportRate : DsspOperation<Oak_MagRSetting> { }
    public class GetReportRate : DsspOperation<Oak_MagRSetting> { }
    public class SetSampleRate : DsspOperation<Oak_MagRSetting> { }
    public class GetSampleRate : DsspOperation<Oak_MagRSetting> { }
    public class SetUserDeviceName : DsspOperation<Oak_MagRSetting> { }
    public class GetUserDeviceName : DsspOperation<Oak_MagRSetting> { }
    public class SetUserChannelName : DsspOperation<Oak_MagRSetting> { }
    public class GetUserChannelName : DsspOperation<Oak_MagRSetting> { }
}
