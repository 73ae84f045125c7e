/*
 * Wraps a DirectShow IPin and records its link to another IBasePin, with the actual connect and
 * disconnect done through the owning filter's GraphDirector. A link is set on both pins before
 * DirectShow is asked to connect, and is cleared on both if that call throws. Each change is
 * bracketed by UpdateGraphState calls. Connect also notifies the upstream filter when it has no
 * input pins, while ConnectDirect notifies only this pin's filter.
 */
using System;
using DirectShowLib;
namespace de.belderio.VideoLibrary
{
    public class BasePin : IBasePin
    {
        #region Properties
        private IFilter parent;
        private IPin dsPin;

        private IBasePin connectedPin;

        #endregion Properties

        #region Constructor

        public BasePin(IFilter parent , IPin pin )
        {
            this.parent = parent;
            dsPin = pin;
        }

        #endregion Constructor

        #region Interface (IBasePin)


        public IPin DsPin
        {
            get
            {
                return this.dsPin;
            }

        }

        public IFilter Filter
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Called on the input pin with the upstream output pin. Returns without doing anything if
        /// this pin is already linked.
        /// </summary>
        public void Connect(IBasePin outputPin)
        {
            if (connectedPin != null)
            {
                return;
            }

            connectedPin = outputPin;
            outputPin.ConnectedPin    = this;

            // An upstream filter with no input pins gets its own BeforeConnect here.
            if (outputPin.Filter.InputPins == null || outputPin.Filter.InputPins.Count <= 0)
            {
                outputPin.Filter.UpdateGraphState(GraphAction.BeforeConnect);
            }

            Filter.UpdateGraphState(GraphAction.BeforeConnect);

            try
            {
                Filter.GraphDirector.DsConnect(outputPin.DsPin, this.DsPin , false);
            }
            catch (Exception)
            {
                // Clears the link on both pins so a failed connect leaves neither pin marked
                // connected, then rethrows.
                outputPin.ConnectedPin = null;
                connectedPin = null;
                throw;
            }

            Filter.UpdateGraphState(GraphAction.AfterConnect);

            if (outputPin.Filter.InputPins == null || outputPin.Filter.InputPins.Count <= 0)
            {
                outputPin.Filter.UpdateGraphState(GraphAction.AfterConnect);
            }

        }


        /// <summary>
        /// Connects this pin and the specified pin directly without state updates on the output pin's filter, does nothing if the pin is already connected
        /// </summary>
        /// <param name="outputPin">The pin</param>
        public void ConnectDirect(IBasePin outputPin)
        {
            if (connectedPin != null)
            {
                return;
            }

            connectedPin = outputPin;
            outputPin.ConnectedPin = this;

            Filter.UpdateGraphState(GraphAction.BeforeConnect);

            try
            {
                Filter.GraphDirector.DsConnect(outputPin.DsPin, this.DsPin, true);
            }
            catch (Exception)
            {
                outputPin.ConnectedPin = null;
                connectedPin = null;
                throw;
            }

            Filter.UpdateGraphState(GraphAction.AfterConnect);

        }


        public void Disconnect()
        {
            if (connectedPin == null)
            {
                return;
            }

            Filter.UpdateGraphState(GraphAction.BeforeDisconnect);

            // Gives the connected pin's DirectShow pin to the director for teardown.
            Filter.GraphDirector.DsNukeDownstream(connectedPin.DsPin);

            Filter.UpdateGraphState(GraphAction.AfterDisconnect);

            // An upstream filter without input pins receives AfterDisconnect but no
            // BeforeDisconnect.
            if (connectedPin.Filter.InputPins == null || connectedPin.Filter.InputPins.Count <= 0)
            {
                connectedPin.Filter.UpdateGraphState(GraphAction.AfterDisconnect);
            }

            // The links are cleared only after teardown, so if DsNukeDownstream throws, both pins
            // stay marked connected.
            connectedPin.ConnectedPin = null;
            connectedPin = null;


        }


        public IBasePin ConnectedPin
        {
            get
            {
                return connectedPin;
            }
            // Makes no graph calls; Connect and Disconnect use it to set the other pin's side of
            // the link.
            set
            {
                connectedPin = value;
            }
        }
        #endregion Interface


    }
}
