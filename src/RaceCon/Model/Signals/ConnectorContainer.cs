/*
 * Keeps a container's ConnectorReference children in step with the connectors that an ECU
 * description lists. Resynchronize compares existing references with the ECU's connectors by
 * ConnectorId, adds references for new ids and removes references whose ids are gone. Each
 * reference shows its id as its name, picks an icon from it, and says whether the owning logger
 * lets it be configured. Changing IsDisabled raises device and configuration change notifications
 * except while deserializing.
 */
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;

using Ecu = RaceCon.Common.MS6DeviceDescription.ECU;

namespace RaceCon.Model.Signals
{
    [XmlInclude(typeof(ConnectorReference))]
    public sealed class ConnectorContainer : BoxElement
    {
        public ConnectorContainer()
        {
        }

        [XmlIgnore]
        public override string Name
        {
            get { return string.Empty; }
            set { }
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        internal void Resynchronize(Ecu ecu)
        {
            // Works on a copy so that removing matched connectors does not change the ECU
            // description.
            List<Connector> connectors = ecu.Features.Connectors == null ? new List<Connector>() :
                new List<Connector>(ecu.Features.Connectors);
            List<ConnectorReference> connectorReferenceToAdd = new List<ConnectorReference>();
            List<ConnectorReference> connectorReferenceToRemove = new List<ConnectorReference>();

            //Get obsolete connector references
            foreach (ConnectorReference connectorRef in getDirectBoxElementList<ConnectorReference>())
            {
                // Each existing reference consumes one matching connector; what is left in the
                // copy afterwards is new. Example: references A and B against connectors B and C
                // gives A removed and C added.
                Connector connector = connectors.FirstOrDefault(x => x.ConnectorId == connectorRef.ConnectorId);
                if (connector != null)
                {
                    connectors.Remove(connector);
                }
                else
                {
                    connectorReferenceToRemove.Add(connectorRef);
                }
            }

            //Get new connectors
            foreach (var connector in connectors)
            {
                connectorReferenceToAdd.Add(new ConnectorReference(connector.ConnectorId));
            }

            //Execute
            if (connectorReferenceToAdd.Count > 0)
            {
                // New references are added before the obsolete ones are removed.
                base.AddBoxElement(connectorReferenceToAdd.ToArray());
            }

            if (connectorReferenceToRemove.Count > 0)
            {
                removeBoxElement(connectorReferenceToRemove.ToArray());
            }
        }

        public sealed class ConnectorReference : BoxElement, IConnectorReference
        {
            private const string SerialPort = "RS232";
            private bool mIsDisabled;

            public ConnectorReference()
            {
            }

            public ConnectorReference(string connectorId)
            {
                ConnectorId = connectorId;
            }

            [XmlIgnore]
            public override string Name
            {
                get { return ConnectorId; }
                set { }
            }

            public override DocumentType getDocumentType()
            {
                return DocumentType.Unknown;
            }

            public override VisibilityType getVisibilityType(bool testHidden = true)
            {
                return VisibilityType.None;
            }

            public override Image getImageSmall2D()
            {
                // Connector ids starting with RS232, compared without case, get the serial port
                // icon; every other id gets the pin icon.
                if (ConnectorId.StartsWith(SerialPort, StringComparison.OrdinalIgnoreCase))
                {
                    return App.Properties.Resources.SerialPort;
                }
                return App.Properties.Resources.pin_16;
            }

            [XmlAttribute]
            [Browsable(false)]
            public string ConnectorId { get; set; }

            public bool IsConfigurable()
            {
                // Only a PPM2 logger can report a connector as configurable; on any other device
                // the answer is false.
                PlatformLoggerPPM2 logger = getDevice() as PlatformLoggerPPM2;
                if (logger is null)
                {
                    return false;
                }
                else
                {
                    return logger.DLP.Features.IsConnectorConfigurable(ConnectorId);
                }
            }

            [XmlAttribute]
            [DefaultValue(false)]
            [Browsable(false)]
            public bool IsDisabled
            {
                get
                {
                    return mIsDisabled;
                }
                set
                {
                    bool bChanged = SetValue(ref mIsDisabled, value);
                    // No notifications are sent when the value is unchanged or while the project
                    // is being deserialized.
                    if (!bChanged || IsDeserializing)
                    {
                        return;
                    }

                    // The device configuration change is raised before the general configuration
                    // change.
                    deviceConfigurationChanged(DeviceConfigPart.All);

                    configurationChanged();
                }
            }
        }
    }
}
