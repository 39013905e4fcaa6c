/*
 * Hosts a DSS service that keeps one state object for a sensor device and serves it and its
 * settings through the main port. Start makes sure a state object exists, runs
 * Module1.Oak_Initialize_a, and only then calls base.Start, so the handlers go live after the
 * device setup. Get and HttpGet refresh the state with update() before each reply and answer with
 * a fault from Module1.mh when that refresh returns false. Every Set and Get handler for a setting
 * passes its message and _state.devicePath_ to its own Module1 method and posts no reply itself.
 * All handlers are Exclusive, so none of them overlaps another.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Microsoft.Ccr.Core;
using Microsoft.Dss.Core;
using Microsoft.Dss.Core.Attributes;
using Microsoft.Dss.Core.DsspHttp;
using Microsoft.Dss.ServiceModel.Dssp;
using Microsoft.Dss.ServiceModel.DsspServiceBase;
using W3C.Soap;

using diagnostics = System.Diagnostics;
using soap = W3C.Soap;
using xml = System.Xml;

namespace Robotics
{
    [DisplayName("Lanbemex Oak MagR")]
    [Description("Provides access to the Lanbemex Oak MagR sensor device")]
    [Contract("http://schemas.lanbemex.com/2009/01/oak_magr.html")]
    [DssServiceDescription("http://www.lanbemex.com/En/Products/Oak_USB_Sensors")]
    class Oak_MagRService : DsspServiceBase
    {
        /// <summary>
        /// The state is filled from store/Oak_MagR.xml when that file can be read, and Optional
        /// lets the service start without it, which is why Start tests for null.
        /// </summary>
        [InitialStatePartner(Optional = true, ServiceUri = "store/Oak_MagR.xml")]
        [ServiceState()]
        private Oak_MagRState _state = new Oak_MagRState();
        /// <summary>
        /// AllowMultipleInstances lets several copies of this service run side by side, each with
        /// its own state and port.
        /// </summary>
        [ServicePort("/Oak_MagR", AllowMultipleInstances = true)]
        private Oak_MagROperations _mainPort = new Oak_MagROperations();



        public Oak_MagRService(DsspServiceCreationPort creationPort) : base(creationPort) { }

        protected override void Start()
        {
            // When no state came from the store, a new object is built here, and initialize is not
            // called on it.
            if (_state == null)
            {
                _state = new Oak_MagRState();
            }
            else
            {
                // A state loaded from the store goes through initialize before any handler can
                // read it.
                _state.initialize();
            }

            // This runs before base.Start, so it has finished before the first message reaches a
            // handler.
            Module1.Oak_Initialize_a();


            // base.Start activates the handlers declared below and registers the service, so
            // requests are only taken from this point on.
            base.Start();

        }


        /// <summary>
        /// As an Exclusive handler it never runs alongside another handler, so update() cannot
        /// change _state while another request reads it.
        /// </summary>
        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetHandler(Get get)
        {
            // A false return from update sends a fault instead of the state, so the caller never
            // receives data from a refresh that failed.
            if (!_state.update())
            {
                get.ResponsePort.Post(Module1.mh("GetHandler failed"));
            }
            else
            {
                get.ResponsePort.Post(_state);
            }
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void HttpGetHandler(HttpGet httpGet)
        {
            if (!_state.update())
            {
                httpGet.ResponsePort.Post(Module1.mh("HttpGetHandler failed"));
            }
            else
            {
                // HttpResponseType wraps the same state object, so a browser request gets it
                // serialized, just as Get returns it.
                httpGet.ResponsePort.Post(new HttpResponseType(_state));
            }

        }



        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetReportModeHandler(
            SetReportMode reportMode)
        {
            // The setting handlers all follow this shape: the message and the device path go to a
            // Module1 method, and any reply comes from that call.
            Module1.mi(reportMode, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetReportModeHandler(
            GetReportMode reportMode)
        {
            Module1.mj(reportMode, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetLedModeHandler(
            SetLedMode ledMode)
        {
            Module1.mk(ledMode, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetLedModeHandler(
            GetLedMode ledMode)
        {
            Module1.ml(ledMode, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetReportRateHandler(
            SetReportRate reportRate)
        {
            Module1.mm(reportRate, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetReportRateHandler(
            GetReportRate reportRate)
        {
            Module1.mn(reportRate, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetSampleRateHandler(
            SetSampleRate sampleRate)
        {
            Module1.mo(sampleRate, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetSampleRateHandler(
            GetSampleRate sampleRate)
        {
            Module1.mp(sampleRate, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetUserDeviceNameHandler(
            SetUserDeviceName userDeviceName)
        {
            Module1.mq(userDeviceName, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetUserDeviceNameHandler(
            GetUserDeviceName userDeviceName)
        {
            Module1.mr(userDeviceName, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void SetUserChannelNameHandler(
            SetUserChannelName userChannelName)
        {
            Module1.ms(userChannelName, _state.devicePath_);
        }


        [ServiceHandler(ServiceHandlerBehavior.Exclusive)]
        public void GetUserChannelNameHandler(
            GetUserChannelName userChannelName)
        {
            // Like the other getters, this one posts nothing itself, so the reply to the caller
            // depends on Module1.mt.
            Module1.mt(userChannelName, _state.devicePath_);
        }

    }
}
