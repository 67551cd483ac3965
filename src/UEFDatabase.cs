/*
 * Loads a line-based description file of field, value and comment lines into a tree of nested
 * dictionaries, checked against a static grammar of UEFDataField nodes. It then answers CAN
 * message and signal questions and browsing queries over that tree. UEFLoader reads the lines and
 * matches each field name against the names the grammar allows next. It wraps values in UEFEntry
 * objects and keeps two parallel stacks, open dictionaries and their grammar nodes, to close and
 * open records as a field's ancestor chain changes. UEFDatabase walks the finished tree with one
 * shared cursor (activePath and activeObject) that most queries move, so no query may assume where
 * the previous one left it. Found message names, and signal lists built by a full scan, are cached
 * per CAN ID.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SelveDor
{
    partial class UEFDatabase : Database
    {
        /// <summary>
        /// Top-level keys under which the loader files the signal, message and virtual network
        /// containers. They must equal the StringID of the matching blocks in Definition, because
        /// popDict names a closed container by its block's StringID.
        /// </summary>
        static String[] SIGNALS_PATH = new String[] { "Signals" };
        static String[] MESSAGES_PATH = new String[] { "Messages" };
        static String[] VNS_PATH = new String[] { "Virtual Networks" };
        /// <summary>
        /// Property names looked up inside a single record dictionary. Each must equal a leaf Name
        /// in Definition, since the loader stores every entry under its field's Name.
        /// MessageStartBitPos is an indexed field whose indexes are start bits and whose values are
        /// signal ID references.
        /// </summary>
        static String MESSAGE_SIGNALS_PROPERTY = "MessageStartBitPos";
        static String MESSAGE_NAME_PROPERTY = "MessageName";
        static String MESSAGE_CANID_PROPERTY = "MessageCANID";
        static String SIGNAL_ID_PROPERTY = "SignalID";
        static String SIGNAL_NAME_PROPERTY = "SignalShortName";
        static String SIGNAL_OFFSET_PROPERTY = "SignalNumericOffset";
        static String SIGNAL_FACTOR_PROPERTY = "SignalNumericResolution";
        static String SIGNAL_SIZE_PROPERTY = "SignalLength";
        static String SIGNAL_UNITS_PROPERTY = "SignalNumericUnits";
        static String SIGNAL_BYTE_ORDER_PROPERTY = "SignalByteOrder";
        static String SIGNAL_DESCRIPTION_PROPERTY = "SignalComment";
        static String SIGNAL_TYPE_PROPERTY = "SignalDataType";
        static String SIGNAL_STATE_PROPERTY = "SignalState";

        /// <summary>
        /// Grammar tree shared by every instance and every load; the static constructor builds it
        /// once.
        /// </summary>
        private static UEFDataField Definition;

        /// <summary>
        /// Root of the loaded tree. Keys are field names for entries, and StringIDs or record key
        /// values for nested dictionaries. Values are UEFEntry objects or further dictionaries.
        /// </summary>
        private Dictionary<String, Object> data;
        /// <summary>
        /// Cursor shared by most methods: activePath is the key sequence last reached by
        /// setActivePath, and activeObject is the node it led to. Each query moves it, so a caller
        /// cannot count on its position after another call.
        /// </summary>
        private String[] activePath = new String[0];
        private Object activeObject = null;
        /// <summary>
        /// Per CAN ID caches filled on successful lookups. Misses are not stored, so an unknown ID
        /// is searched again on each call.
        /// </summary>
        private Dictionary<ulong, List<Signal>> signalsByMessage = new Dictionary<ulong, List<Signal>>();
        private Dictionary<ulong, String> messagesByCANID = new Dictionary<ulong, String>();
        /// <summary>
        /// Both arrays are indexed by (int)UEFRefType, so their order must follow the enum: None,
        /// Signal, Message, VirtualNetwork. getReferencePath uses the property names to find the
        /// record a reference points at; the None slot is null.
        /// </summary>
        private String[][] RefTypeToPath = new String[][] { null, SIGNALS_PATH, MESSAGES_PATH, VNS_PATH };
        private String[] RefTypeToPropertyString = new String[] { null, "SignalID", "MessageID", "VirtualNetworkID" };

        /// <summary>
        /// Runs once, before the type is first used, and builds the grammar that both the loader
        /// and the browsing methods read.
        /// </summary>
        static UEFDatabase()
        {
            // Child order is the order the loader expects lines in: first and follow sets come
            // from sibling positions, and a field earlier among its siblings than the previous one
            // starts a new record. Groups given a third string are repeating blocks whose records
            // are keyed by that child's value, and their StringID keys the container. Groups with
            // multiplicity One add no dictionary level, so their fields land in the enclosing
            // record. Leaves built with true are arrays continued over comma-ended lines. Leaves
            // with a trailing parser are indexed, written as Name(index).
            Definition = new UEFDataField("Root Field", null, UEFMultiplicity.One, new UEFDataField[]
            {
                new UEFDataField("File Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                {
                    new UEFDataField("GeneratedOn", UEFParsers.DATE_TIME, UEFMultiplicity.One),
                    new UEFDataField("MonArchOwner", UEFParsers.NotUsed(UEFParsers.STR(15)), UEFMultiplicity.One),
                    new UEFDataField("MonArchVersion", UEFParsers.NotUsed(UEFParsers.STR(10)), UEFMultiplicity.One),
                    new UEFDataField("SignalDBVersion", UEFParsers.NotUsed(UEFParsers.STR(10)), UEFMultiplicity.One)
                }),
                new UEFDataField("Vehicle Data Field", null, UEFMultiplicity.One, new UEFDataField[]
                {
                    new UEFDataField("Vehicle Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                    {
                        new UEFDataField("VehicleID", UEFParsers.STR(10), UEFMultiplicity.One),
                        new UEFDataField("VehicleConfigID", UEFParsers.STR(10), UEFMultiplicity.One),
                        new UEFDataField("VehicleDesc", UEFParsers.STR(35), UEFMultiplicity.One),
                        new UEFDataField("VehicleOwner", UEFParsers.NotUsed(UEFParsers.STR(15)), UEFMultiplicity.One)
                    }),
                    new UEFDataField("Signal Block", "Signals", "SignalShortName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                    {
                        new UEFDataField("SignalID", UEFParsers.UINT, UEFMultiplicity.One),
                        new UEFDataField("SignalLongName", UEFParsers.STR(80), UEFMultiplicity.One),
                        new UEFDataField("SignalShortName", UEFParsers.STR(25), UEFMultiplicity.One),
                        new UEFDataField("SignalLength", UEFParsers.UINT, UEFMultiplicity.One),
                        new UEFDataField("SignalDataType", UEFParsers.ENM(new String[] { "\"ASC\"", "\"BCD\"", "\"BLN\"", "\"ENM\"", "\"PKT\"", "\"SFP\"", "\"SNM\"", "\"UCD\"", "\"UNM\"" }), UEFMultiplicity.One),
                        new UEFDataField("SignalLengthType", UEFParsers.ENM(new String[] { "\"Fixed\"" }), UEFMultiplicity.One),
                        new UEFDataField("SignalEncapsulated", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.One),
                        new UEFDataField("SignalComment", UEFParsers.STR(255), UEFMultiplicity.ZeroOrOne),
                        new UEFDataField("SignalNumericUnits", UEFParsers.STR(7), UEFMultiplicity.ZeroOrOne),
                        new UEFDataField("SignalNumericResolution", UEFParsers.FLOAT, UEFMultiplicity.ZeroOrOne),
                        new UEFDataField("SignalNumericOffset", UEFParsers.FLOAT, UEFMultiplicity.ZeroOrOne),
                        new UEFDataField("SignalState", UEFParsers.STR(255), UEFRefType.None, UEFMultiplicity.ZeroOrMore, UEFParsers.HEX(0, 536870911)),
                        new UEFDataField("SignalByteOrder", UEFParsers.ENM(new String[] { "\"Motorola\"", "\"Intel\"" }), UEFMultiplicity.One)
                    }),
                    new UEFDataField("Message Block", "Messages", "MessageName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                    {
                        new UEFDataField("MessageID", UEFParsers.UINT, UEFMultiplicity.One),
                        new UEFDataField("MessageSubnet", UEFParsers.STR(5), UEFMultiplicity.One),
                        new UEFDataField("MessageCANID", UEFParsers.HEX(0, 536870911), UEFMultiplicity.One),
                        new UEFDataField("MessageName", UEFParsers.STR(35), UEFMultiplicity.One),
                        new UEFDataField("MessageStartBitPos", UEFParsers.Signal_Ref, UEFRefType.Signal, UEFMultiplicity.ZeroOrMore, UEFParsers.UINT),
                        new UEFDataField("MessagePadToEnd", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.One),
                        new UEFDataField("MessageBlockMessage", UEFParsers.NotUsed(UEFParsers.ENM(new String[] { "N", "Y" })), UEFMultiplicity.One),
                        new UEFDataField("MessageStandard", UEFParsers.NotUsed(UEFParsers.ENM(new String[] { "N", "Y" })), UEFMultiplicity.One),
                        new UEFDataField("MessageFormat", UEFParsers.ENM(new String[] { "\"CAN Standard\"", "\"GM extended CAN\"" }), UEFMultiplicity.One),
                        new UEFDataField("MessagePriority", UEFParsers.HEX(0, 7), UEFMultiplicity.ZeroOrOne),
                        new UEFDataField("MessageParameterID", UEFParsers.HEX(0, 536870911), UEFMultiplicity.ZeroOrOne)
                    }),
                    new UEFDataField("VN Block", "Virtual Networks", "VirtualNetworkName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                    {
                        new UEFDataField("VirtualNetworkID", UEFParsers.UINT, UEFMultiplicity.One),
                        new UEFDataField("VirtualNetworkName", UEFParsers.STR(35), UEFMultiplicity.One),
                        new UEFDataField("VirtualNetworkInitAct", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.One),
                        new UEFDataField("VirtualNetworkComment", UEFParsers.STR(255), UEFMultiplicity.One)
                    }),
                    new UEFDataField("ECU Data Field", "ECUs", "DeviceName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                    {
                        new UEFDataField("ECU Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                        {
                            new UEFDataField("DeviceName", UEFParsers.STR(10), UEFMultiplicity.One),
                            new UEFDataField("DeviceConfigID", UEFParsers.NotUsed(UEFParsers.STR(10)), UEFMultiplicity.ZeroOrOne),
                            new UEFDataField("DeviceDesc", UEFParsers.STR(35), UEFMultiplicity.One),
                            new UEFDataField("DeviceOwner", UEFParsers.NotUsed(UEFParsers.STR(15)), UEFMultiplicity.ZeroOrOne),
                            new UEFDataField("DeviceSourceID", UEFParsers.HEX(0, 255), UEFMultiplicity.One)
                        }),
                        new UEFDataField("Subnet Data Field", "Subnets", "DeviceInterfaceNetID", UEFMultiplicity.OneOrMore, new UEFDataField[]
                        {
                            new UEFDataField("Subnet Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                            {
                                new UEFDataField("DeviceInterfaceName", UEFParsers.STR(5), UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("DeviceInterface", UEFParsers.ENM(new String[] { "\"swCAN\"", "\"msCAN\"", "\"hsCAN\"" }), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceSpeed", UEFParsers.ENM(new String[] { "H", "L" }), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceNetID", UEFParsers.Obsolete(UEFParsers.BYTE), UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("DeviceInterfaceVNMFID", UEFParsers.HEX(1536, 1599, 0), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceUSDTRqID", UEFParsers.HEX(577, 607, 0), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceUUDTRspID", UEFParsers.HEX(1601, 1631, 0), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceUSDTRspID", UEFParsers.HEX(1345, 1375, 0), UEFMultiplicity.One),
                                new UEFDataField("DeviceInterfaceNCAID", UEFParsers.CAN_EXT_ID, UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("DeviceNCAPeriodicInterval", UEFParsers.UINT, UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("BusWkUpDelay", UEFParsers.UINT, UEFMultiplicity.One),
                                new UEFDataField("VNMFPeriodicInterval", UEFParsers.UINT, UEFMultiplicity.One),
                                new UEFDataField("BusOffRecoverTime", UEFParsers.UINT, UEFMultiplicity.One)
                            }),
                            new UEFDataField("Supported Diagnostics Data Field", "Suported Diagnostics", "DiagnosticModeName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                            {
                                new UEFDataField("Supported Diagnostics Block", null, UEFMultiplicity.One, new UEFDataField[]
                                {
                                    new UEFDataField("DiagnosticModeID", UEFParsers.BYTE, UEFMultiplicity.One),
                                    new UEFDataField("DiagnosticModeName", UEFParsers.STR(50), UEFMultiplicity.One),
                                    new UEFDataField("DiagnosticModeRqType", UEFParsers.ENM(new String[] { "\"F\"", "\"P\"", "\"B\"" }), UEFMultiplicity.One)
                                }),
                                new UEFDataField("Supported Subfunction Block", "Supported Subfunctions", "LevelID", UEFMultiplicity.ZeroOrMore, new UEFDataField[]
                                {
                                    new UEFDataField("LevelID", UEFParsers.BYTE, UEFMultiplicity.One),
                                    new UEFDataField("LevelDesc", UEFParsers.STR(100), UEFMultiplicity.One)
                                }),
                                new UEFDataField("Negative Response Block", "Negative Responses", "NegativeRspDesc", UEFMultiplicity.ZeroOrMore, new UEFDataField[]
                                {
                                    new UEFDataField("NegativeRspCode", UEFParsers.BYTE, UEFMultiplicity.One),
                                    new UEFDataField("NegativeRspDesc", UEFParsers.STR(100), UEFMultiplicity.One)
                                })
                            }),
                            new UEFDataField("VN Association Block", null, UEFMultiplicity.One, new UEFDataField[]
                            {
                                new UEFDataField("VirtualNetworkRemoteAct", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("VirtualNetworkLocalAct", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.ZeroOrOne),
                                new UEFDataField("VirtualNetworkLocalShared", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.ZeroOrOne)
                            }),
                            new UEFDataField("Virtual Device Data Field", "Virtual Devices", "VirtualDeviceName", UEFMultiplicity.OneOrMore, new UEFDataField[]
                            {
                                new UEFDataField("Virtual Device Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                                {
                                    new UEFDataField("VirtualDeviceID", UEFParsers.UINT, UEFMultiplicity.One),
                                    new UEFDataField("VirtualDeviceName", UEFParsers.STR(25), UEFMultiplicity.One),
                                    new UEFDataField("VirtualDeviceTxSignals", UEFParsers.Signal_Ref, UEFRefType.Signal, true, UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("VirtualDeviceRxSignals", UEFParsers.Signal_Ref, UEFRefType.Signal, true, UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("VirtualDeviceVNList", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.ZeroOrOne)
                                }),
                                new UEFDataField("Tx Signal Block", "Tx Signals", "TxSignalID", UEFMultiplicity.ZeroOrMore, new UEFDataField[]
                                {
                                    new UEFDataField("TxSignalID", UEFParsers.Signal_Ref, UEFRefType.Signal, UEFMultiplicity.One),
                                    new UEFDataField("TxSignalMessage", UEFParsers.Message_Ref, UEFRefType.Message, UEFMultiplicity.One),
                                    new UEFDataField("TxSignalModel", UEFParsers.ENM(new String[] { "\"Event\"", "\"Periodic\"", "\"Enabled Periodic\"" }), UEFMultiplicity.One),
                                    new UEFDataField("TxSignalUpdateTime", UEFParsers.UINT, UEFMultiplicity.One),
                                    new UEFDataField("TxSignalPeriodicInterval", UEFParsers.UINT, UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalSendOn0to1", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalSendOn1to0", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalSendOnDelta", UEFParsers.FLOAT, UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalSendAtTop", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalSendAtBottom", UEFParsers.ENM(new String[] { "N", "Y" }), UEFMultiplicity.ZeroOrOne),
                                    new UEFDataField("TxSignalVNSupport", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.One),
                                    new UEFDataField("TxSignalInit", UEFParsers.ENM(new String[] { "\"Not Initialized\"", "\"Application\"", "\"Handler\"" }), UEFMultiplicity.One),
                                    new UEFDataField("TxSignalPowerUp", UEFParsers.FLOAT, UEFMultiplicity.One),
                                    new UEFDataField("TxSignalPeriodicFirstInterval", UEFParsers.UINT, UEFMultiplicity.ZeroOrOne)
                                }),
                                new UEFDataField("Rx Signal Data Field", "Rx Signals", "RxSignalID", UEFMultiplicity.ZeroOrMore, new UEFDataField[]
                                {
                                    new UEFDataField("Rx Signal Header Block", null, UEFMultiplicity.One, new UEFDataField[]
                                    {
                                        new UEFDataField("RxSignalID", UEFParsers.Signal_Ref, UEFRefType.Signal, UEFMultiplicity.One),
                                        new UEFDataField("RxSignalMessage", UEFParsers.Message_Ref, UEFRefType.Message, UEFMultiplicity.One),
                                        new UEFDataField("RxSignalPowerUp", UEFParsers.STR(255), UEFMultiplicity.One),
                                        new UEFDataField("RxSignalSuprRespType", UEFParsers.ENM(new String[] { "\"Notify App\"", "\"Substitute Default\"" }), UEFMultiplicity.ZeroOrOne),
                                        new UEFDataField("RxSignalSuprResp", UEFParsers.FLOAT, UEFMultiplicity.ZeroOrOne),
                                        new UEFDataField("RxSignalSuprRespComment", UEFParsers.STR(255), UEFMultiplicity.One),
                                        new UEFDataField("RxSignalVBitResp", UEFParsers.HEX(0, Int32.MaxValue), UEFMultiplicity.One),
                                        new UEFDataField("RxSignalVBitRespComment", UEFParsers.STR(255), UEFMultiplicity.One),
                                        new UEFDataField("RxSignalVDAFailResp", UEFParsers.BYTE, UEFMultiplicity.One),
                                        new UEFDataField("RxSignalVDAFailComment", UEFParsers.STR(255), UEFMultiplicity.One),
                                        new UEFDataField("RxSignalVNSupport", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, true, UEFMultiplicity.One)
                                    }),
                                    new UEFDataField("Rx Signal VN Supervision Block", "VN Supervision", "RxSuperVirtualNetwork", UEFMultiplicity.OneOrMore, new UEFDataField[]
                                    {
                                        new UEFDataField("RxSuperVirtualNetwork", UEFParsers.VN_Ref, UEFRefType.VirtualNetwork, UEFMultiplicity.One),
                                        new UEFDataField("RxSuperTechnique", UEFParsers.ENM(new String[] { "\"Presence\"", "\"Value\"", "\"Both\"", "\"Source Learning\"" }), UEFMultiplicity.ZeroOrOne),
                                        new UEFDataField("RxSuperSupervisorMsg", UEFParsers.Message_Ref, UEFRefType.Message, UEFMultiplicity.ZeroOrOne),
                                        new UEFDataField("RxSuperTimeout", UEFParsers.UINT, UEFMultiplicity.ZeroOrOne),
                                        new UEFDataField("RxSuperInitSupervisor", UEFParsers.HEX(254, 255), UEFMultiplicity.One)
                                    })
                                })
                            })
                        })
                    })
                })
            });
        }

        /// <summary>
        /// Wraps a tree built by UEFLoader. The cursor starts at the root with an empty path, so
        /// the first setActivePath walks from data.
        /// </summary>
        public UEFDatabase(String _filename, Dictionary<String, Object> _data) : base(_filename)
        {
            data = _data;
            activePath = new String[0];
            activeObject = data;
        }

        /// <summary>
        /// Null when the cursor rests on a leaf entry rather than a dictionary.
        /// </summary>
        private Dictionary<String, Object> ActiveDict
        {
            get { return ObjectToDict(activeObject); }
        }

        /// <summary>
        /// Null when the cursor rests on a dictionary; ActiveDict and ActiveEntry are the two typed
        /// views of activeObject.
        /// </summary>
        private UEFEntry ActiveEntry
        {
            get { return activeObject as UEFEntry; }
        }

        public override DatabaseFileType GetFileType()
        {
            return DatabaseFileType.UEF;
        }

        /// <summary>
        /// Finds the MessageName of the message whose MessageCANID equals msgCANID by a linear scan
        /// of the Messages container. Values are compared numerically, so a stored "$1F0" matches
        /// 0x1F0, which is 496. A found name is cached, a miss is not, and the cursor is moved to
        /// the Messages container on any uncached call.
        /// </summary>
        public override String getMessageName(ulong msgCANID)
        {
            if (messagesByCANID.ContainsKey(msgCANID))
            {
                return messagesByCANID[msgCANID];
            }

            // After this, ActiveDict holds one record dictionary per message, keyed by message
            // name.
            setActivePath(MESSAGES_PATH);

            if (ActiveDict == null)
            {
                return null;
            }

            // Records are visited in the container's enumeration order, and the first one whose
            // CAN ID matches decides the result.
            foreach (Object message in ActiveDict.Values)
            {
                Dictionary<String, Object> messageFields = ObjectToDict(message);
                if (messageFields != null)
                {
                    if (messageFields.ContainsKey(MESSAGE_CANID_PROPERTY))
                    {
                        UEFEntry canidEntry = messageFields[MESSAGE_CANID_PROPERTY] as UEFEntry;
                        if (canidEntry != null)
                        {
                            // Stored hex IDs carry a '$' prefix, which is removed so
                            // ulong.TryParse can read them as plain hex digits. A malformed ID,
                            // kept by the loader under a default parser, is passed over.
                            ulong canid;
                            if (ulong.TryParse(canidEntry.Value.Replace("$",""), System.Globalization.NumberStyles.HexNumber, null, out canid) && canid == msgCANID)
                            {
                                if (messageFields.ContainsKey(MESSAGE_NAME_PROPERTY))
                                {
                                    UEFEntry nameEntry = messageFields[MESSAGE_NAME_PROPERTY] as UEFEntry;
                                    if (nameEntry != null)
                                    {
                                        // Add cannot collide here, because the cache was checked
                                        // for this ID on entry.
                                        messagesByCANID.Add(msgCANID, nameEntry.getStringValue());
                                        return nameEntry.getStringValue();
                                    }
                                }
                                // A matching record without a usable name ends the search with
                                // null; later records with the same CAN ID are not consulted.
                                return null;
                            }
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// An ID counts as valid when getMessageName can name it. The cache test only avoids that
        /// lookup for IDs already found.
        /// </summary>
        public override Boolean isMessageValid(ulong msgCANID)
        {
            if (messagesByCANID.ContainsKey(msgCANID))
            {
                return true;
            }

            if (getMessageName(msgCANID) == null)
            {
                return false;
            }

            return true;
        }

        public override Boolean isMultiplexed(ulong msgCANID)
        {
            //uef does not support multiplexed messages
            return false;
        }

        public override List<Signal> getMultiplexerSignals(ulong msgCANID, string data)
        {
            throw new Exception("The method or operation is not implemented."); //uef does not support multiplexed messages
        }

        /// <summary>
        /// Builds the Signal list for the message with this CAN ID. The message's
        /// MessageStartBitPos entry gives three parallel lists: start bits as indexes, signal ID
        /// references as values, and one comment per reference. Each Signals record whose SignalID
        /// is still pending becomes a Signal and is removed from the pending lists. The result
        /// therefore follows the order of the Signals container, not bit order.
        /// </summary>
        public override List<Signal> getSignals(ulong msgCANID)
        {
            // A cached list is returned as the same List object, so a caller that changes it
            // changes the cache too.
            if(signalsByMessage.ContainsKey(msgCANID))
            {
                return signalsByMessage[msgCANID];
            }

            // Same CAN ID search as getMessageName: the hex text without its '$' prefix is parsed
            // and compared numerically.
            setActivePath(MESSAGES_PATH);

            if (ActiveDict == null)
            {
                return null;
            }

            foreach (Object message in ActiveDict.Values)
            {
                Dictionary<String, Object> messageFields = ObjectToDict(message);
                if (messageFields != null)
                {
                    if (messageFields.ContainsKey(MESSAGE_CANID_PROPERTY))
                    {
                        UEFEntry canidEntry = messageFields[MESSAGE_CANID_PROPERTY] as UEFEntry;
                        if (canidEntry != null)
                        {
                            ulong canid;
                            if (ulong.TryParse(canidEntry.Value.Replace("$", ""), System.Globalization.NumberStyles.HexNumber, null, out canid) && canid == msgCANID)
                            {
                                if (messageFields.ContainsKey(MESSAGE_SIGNALS_PROPERTY))
                                {
                                    UEFEntry signalsEntry = messageFields[MESSAGE_SIGNALS_PROPERTY] as UEFEntry;
                                    if (signalsEntry != null)
                                    {
                                        //get list of signals from message
                                        if (!signalsEntry.isIndexed)
                                        {
                                            // A start bit entry holding a plain value has no index
                                            // list to pair with signal IDs, so no list can be
                                            // built.
                                            return null;
                                        }

                                        // These are copies, since Indexes, Values and Comments
                                        // each return a fresh array. They stay aligned by
                                        // position: item i pairs start bit i, signal ID i and
                                        // comment i. Removing matched items from all three at once
                                        // keeps that pairing.
                                        List<String> sigStartBits = new List<String>(signalsEntry.Indexes);
                                        List<String> signalIds = new List<String>(signalsEntry.Values);
                                        List<String> signalComments = new List<String>(signalsEntry.Comments);
                                        List<Signal> signals = new List<Signal>(signalIds.Count);
                                        // The cursor moves from the Messages container to the
                                        // Signals container. This path does not extend the current
                                        // one, so setActivePath walks it from the root.
                                        setActivePath(SIGNALS_PATH);

                                        if (ActiveDict == null)
                                        {
                                            return null;
                                        }

                                        //search for signals with those IDs
                                        foreach (Object sigObj in ActiveDict.Values)
                                        {
                                            // Stops once every referenced ID has been matched,
                                            // without scanning the rest of the container.
                                            if (signalIds.Count == 0)
                                            {
                                                return signals;
                                            }

                                            Dictionary<String, Object> sigFields = ObjectToDict(sigObj);

                                            if (sigFields != null)
                                            {
                                                if (sigFields.ContainsKey(SIGNAL_ID_PROPERTY))
                                                {
                                                    UEFEntry entry = sigFields[SIGNAL_ID_PROPERTY] as UEFEntry;
                                                    if (entry != null)
                                                    {
                                                        // IDs are compared as raw text, so a reference "07"
                                                        // does not match a SignalID of "7".
                                                        if (signalIds.Contains(entry.Value))
                                                        {
                                                            String signalId = entry.Value;
                                                            // These defaults stay when the record lacks the
                                                            // field, or, for byte order and type, when its text
                                                            // names no enum member: name, units and description
                                                            // "-", factor 1, offset 0, size 0, type PKT and
                                                            // Intel order.
                                                            String sigName = "-";
                                                            Double factor = 1;
                                                            float offset = 0;
                                                            Int32 sigStartBit = 0;
                                                            Int32 sigSize = 0;
                                                            String sigComment = "-";
                                                            Dictionary<String, String> sigStates = null;
                                                            DatabaseSignalType sigFormat = DatabaseSignalType.PKT;
                                                            DatabaseByteOrder byteOrder = DatabaseByteOrder.Intel;
                                                            String units = "-";
                                                            String descr = "-";

                                                            if (sigFields.ContainsKey(SIGNAL_NAME_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_NAME_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    sigName = entry.getStringValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_OFFSET_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_OFFSET_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    offset = entry.getFloatValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_FACTOR_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_FACTOR_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    factor = entry.getFloatValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_SIZE_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_SIZE_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    // SignalLength is parsed with UINT; getIntValue
                                                                    // converts through that parser.
                                                                    sigSize = entry.getIntValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_UNITS_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_UNITS_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    units = entry.getStringValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_BYTE_ORDER_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_BYTE_ORDER_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    try
                                                                    {
                                                                        // Quotes are stripped before a case-insensitive
                                                                        // parse, so the stored value Motorola in quotes
                                                                        // becomes Motorola. Text that no member matches
                                                                        // makes Enum.Parse throw, which is caught here and
                                                                        // leaves the Intel default.
                                                                        byteOrder = (DatabaseByteOrder)Enum.Parse(typeof(DatabaseByteOrder), entry.getStringValue().Replace("\"",""), true);
                                                                    }
                                                                    catch (Exception e) { }
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_DESCRIPTION_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_DESCRIPTION_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    descr = entry.getStringValue();
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_TYPE_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_TYPE_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    try
                                                                    {
                                                                        // The data type gets the same quote stripping. ENM
                                                                        // in quotes parses to ENM, which selects the state
                                                                        // table constructor below; an unknown type keeps
                                                                        // PKT.
                                                                        sigFormat = (DatabaseSignalType)Enum.Parse(typeof(DatabaseSignalType), entry.getStringValue().Replace("\"", ""), true);
                                                                    }
                                                                    catch (Exception e) { }
                                                                }
                                                            }

                                                            if (sigFields.ContainsKey(SIGNAL_STATE_PROPERTY))
                                                            {
                                                                entry = sigFields[SIGNAL_STATE_PROPERTY] as UEFEntry;
                                                                if (entry != null)
                                                                {
                                                                    // SignalState is an indexed field, each Name(index)
                                                                    // line adding one state, so the table maps the index
                                                                    // text as written to the state text. A non-indexed
                                                                    // entry leaves sigStates null.
                                                                    if (entry.isIndexed)
                                                                    {
                                                                        sigStates = new Dictionary<string, string>(entry.Values.Length);
                                                                        for (int i = 0; i < entry.Values.Length; i++)
                                                                        {
                                                                            sigStates.Add(entry.Indexes[i], entry.Values[i]);
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Locates the first pending occurrence of this ID,
                                                            // whose start bit and message comment sit at the
                                                            // same position. The start bit is parsed as decimal
                                                            // text, and a non-numeric value leaves 0. Example:
                                                            // indexes {"0","16"} and values {"5","9"}: signal 9
                                                            // takes start bit 16, and the lists shrink to {"0"},
                                                            // {"5"} and one comment.
                                                            int sigIndex = signalIds.IndexOf(signalId);
                                                            Int32.TryParse(sigStartBits[sigIndex], out sigStartBit);
                                                            sigComment = signalComments[sigIndex];
                                                            sigStartBits.RemoveAt(sigIndex);
                                                            signalComments.RemoveAt(sigIndex);
                                                            signalIds.RemoveAt(sigIndex);
                                                            
                                                            // ENM signals carry the state table; every other
                                                            // type passes the parsed type and two zero arguments
                                                            // instead.
                                                            if (sigFormat == DatabaseSignalType.ENM)
                                                            {
                                                                signals.Add(new Signal(sigName, sigStates, factor, offset, sigStartBit, sigSize, units, byteOrder, sigComment, descr));
                                                            }
                                                            else
                                                            {
                                                                signals.Add(new Signal(sigName, sigFormat, 0, 0, factor, offset, sigStartBit, sigSize, units, byteOrder, sigComment, descr));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The finished list is cached for this CAN ID.
                                        signalsByMessage.Add(msgCANID, signals);
                                        return signals;
                                    }
                                }
                                // A matching message without a start bit entry yields an empty
                                // list, which is not cached.
                                return new List<Signal>();
                            }
                        }
                    }
                }
            }

            // No message record has this CAN ID.
            return new List<Signal>();
        }

        /// <summary>
        /// Follows a reference entry to the record it points to. The reference value is searched
        /// across the whole tree for the ID property that matches the reference type, for example
        /// SignalID for a Signal reference. The first match in dictionary order wins. The index
        /// chooses a child record, or the value within an array or indexed entry.
        /// </summary>
        public override String[] getReferencePath(string _path, string propertyName, int index)
        {
            String refKey = null;
            UEFRefType refType;
            // getEntryAt resolves the path and property to one entry. It picks the index-th child
            // record when the node at the path does not hold the property itself.
            UEFEntry entry = getEntryAt(_path, propertyName, index);

            if(entry == null)
            {
                return null;
            }

            String[] references = entry.Values;
            // A single-value entry holds its one value first, whichever row chose it.
            if (!entry.isArrayType && !entry.isIndexed) { index = 0; }

            // An index out of range, or an entry with no values, gives null rather than an
            // exception.
            if (references == null || references.Length <= index)
            {
                return null;
            }

            refKey = references[index];

            refType = entry.RefType;

            // The search starts at the root. Example: a Signal reference holding "12" looks for a
            // dictionary whose SignalID entry holds exactly "12", and returns that dictionary's
            // path, such as Signals followed by the signal's short name. For UEFRefType.None the
            // property is null, and the empty root path comes back.
            return findPropertyWithValue(new String[0], RefTypeToPropertyString[(int)refType], refKey);
        }

        /// <summary>
        /// Builds a table for the node at path: column headers, one parser per column, rows of
        /// value text, and a parallel table of comments. Three node shapes are handled. A container
        /// named by its StringID gives one row per record. Any other dictionary gives a single row
        /// of its own scalar fields. An indexed or array leaf gives one row per value. On failure
        /// the out parameters stay null and false is returned.
        /// </summary>
        public override bool getFieldProperties(string[] path, out List<string> headers, out List<DatabaseValueParser> parsers, out List<List<string>> properties, out List<List<string>> comments)
        {
            headers = null;
            properties = null;
            comments = null;
            parsers = null;

            List<String> hs = new List<String>();
            List<DatabaseValueParser> ps = new List<DatabaseValueParser>();
            List<List<String>> prs = new List<List<String>>();
            List<List<String>> cs = new List<List<String>>();

            // This also moves the shared cursor, which stays at path even if the method later
            // fails.
            if (!setActivePath(path))
            {
                return false;
            }

            UEFDataField selectedField = null;
            UEFEntry entry = ActiveEntry;
            Dictionary<string, object> dict = ActiveDict;

            if (dict != null)
            {
                if (path.Length > 0)
                {
                    // A last key that is some block's StringID marks a container. Example: Signals
                    // matches Signal Block, whose scalar children become columns; SignalState,
                    // being indexed, is left out.
                    selectedField = Definition.FindByStringID(path[path.Length - 1]);
                }

                if (selectedField != null)
                {
                    UEFDataField[] fields = GetChildrenRootFields(selectedField);

                    foreach (UEFDataField f in fields)
                    {
                        hs.Add(f.Name);
                        ps.Add(f.Parser);
                    }

                    // Each child dictionary of the container is one record, and children that are
                    // not dictionaries are skipped. A record where a header name maps to something
                    // other than a plain entry fails the whole call.
                    foreach (String key in dict.Keys)
                    {
                        Dictionary<String, Object> recordFields = ObjectToDict(dict[key]);
                        if (recordFields != null)
                        {
                            List<String> rowProps;
                            List<String> rowComm;

                            if (!getFieldProperties(recordFields, hs, out rowProps, out rowComm))
                            {
                                return false;
                            }

                            prs.Add(rowProps);
                            cs.Add(rowComm);
                        }
                    }
                }
                else
                {
                    // For a record, the column set comes from its container, the key before it in
                    // the path; for Signals followed by a short name this is Signal Block. At the
                    // root the grammar root is used, which flattens File Header Block and Vehicle
                    // Header Block into one row. A one-key path that is not a container name
                    // fails.
                    if (path.Length > 1)
                    {
                        selectedField = Definition.FindByStringID(path[path.Length - 2]);
                    }
                    else if (path.Length == 0)
                    {
                        selectedField = Definition;
                    }

                    if (selectedField == null)
                    {
                        return false;
                    }

                    UEFDataField[] fields = GetChildrenRootFields(selectedField);
                    foreach (UEFDataField f in fields)
                    {
                        hs.Add(f.Name);
                        ps.Add(f.Parser);
                    }

                    List<String> rowProps;
                    List<String> rowComm;

                    if (!getFieldProperties(dict, hs, out rowProps, out rowComm))
                    {
                        return false;
                    }

                    prs.Add(rowProps);
                    cs.Add(rowComm);
                }
            }
            else
            {
                // A leaf entry is looked up in the grammar by field Name rather than StringID,
                // since entries are stored under their Name.
                selectedField = Definition.FindByName(path[path.Length-1]);
                
                if(selectedField == null)
                {
                    return false;
                }

                entry = ActiveEntry;

                if(entry == null)
                {
                    return false;
                }

                // Indexed entries give two columns, index and value, checked by the field's index
                // parser and value parser. Comments sit only in the value column.
                if (entry.isIndexed)
                {
                    hs.Add(selectedField.Name);
                    hs.Add("value");
                    ps.Add(selectedField.IndexParser);
                    ps.Add(selectedField.Parser);
                    String[] indexes = entry.Indexes;
                    String[] values = entry.Values;
                    String[] entryComments = entry.Comments;

                    for (int i = 0; i < indexes.Length; i++)
                    {
                        prs.Add(new List<String>());
                        cs.Add(new List<String>());
                        prs[prs.Count - 1].Add(indexes[i]);
                        prs[prs.Count - 1].Add(values[i]);
                        cs[cs.Count - 1].Add(null);
                        cs[cs.Count - 1].Add(entryComments[i]);
                    }
                }
                else if (entry.isArrayType)
                {
                    // Array entries give one column with a row per value. The comment rows come
                    // from the entry's own comment list, which the loader fills with one comment
                    // per value.
                    hs.Add(selectedField.Name);
                    ps.Add(selectedField.Parser);
                    foreach (String value in entry.Values)
                    {
                        prs.Add(new List<String>());
                        prs[prs.Count - 1].Add(value);
                    }

                    foreach (String comment in entry.Comments)
                    {
                        cs.Add(new List<String>());
                        cs[cs.Count - 1].Add(comment);
                    }
                }
                else
                {
                    // A plain scalar has no table of its own; it appears as a cell in its record's
                    // row instead.
                    return false;
                }
            }

            headers = hs;
            properties = prs;
            comments = cs;
            parsers = ps;
            return true;
        }

        /// <summary>
        /// Lists the children of the node at path that can be opened further: nested dictionaries,
        /// and array or indexed entries, sorted. Plain scalar entries are left out. An empty array
        /// means the path did not resolve to a dictionary. A child that is neither a dictionary nor
        /// an entry empties the whole result.
        /// </summary>
        public override String[] getExpandableFields(String[] path)
        {
            if (!setActivePath(path))
            {
                return new String[0];
            }

            Dictionary<string, object> dict = ActiveDict;
            if (dict == null)
            {
                return new String[0];
            }

            List<String> expandables = new List<String>();

            foreach(String key in dict.Keys)
            {
                Dictionary<String, Object> fields = ObjectToDict(dict[key]);
                if (fields != null)
                {
                    // A nested dictionary is listed unless it holds a key equal to its own name.
                    if (!fields.ContainsKey(key))
                    {
                        expandables.Add(key);
                    }
                }
                else
                {
                    UEFEntry entry = dict[key] as UEFEntry;
                    if (entry == null)
                    {
                        return new String[0];
                    }

                    if (entry.isArrayType || entry.isIndexed)
                    {
                        expandables.Add(key);
                    }
                }
            }

            expandables.Sort();

            return expandables.ToArray();
        }

        /// <summary>
        /// Each call uses a fresh UEFLoader, so its stacks, caches and last seen field start empty,
        /// while the shared grammar is only read.
        /// </summary>
        public static Database Load(String filename, System.ComponentModel.BackgroundWorker bw, Boolean suppressWarnings)
        {
            UEFLoader loader = new UEFLoader(Definition);
            return loader.Load(filename, bw, suppressWarnings);
        }

        /// <summary>
        /// Moves the cursor to path. When path extends the current activePath, only the extra keys
        /// are walked from activeObject; otherwise the walk starts at data. Example: from Signals,
        /// the path Signals then S1 walks one key, while the path Messages restarts at the root. A
        /// missing key, or a step through a non-dictionary, returns false and leaves the cursor
        /// where it was.
        /// </summary>
        private Boolean setActivePath(String[] path)
        {
            if (path == null)
            {
                return false;
            }

            String[] relativePath = isChildPath(path);
            Object current = activeObject;

            if (relativePath == null)
            {
                relativePath = path;
                current = data;
            }

            foreach (String key in relativePath)
            {
                Dictionary<String, Object> dict = ObjectToDict(current);
                if (dict == null)
                {
                    return false;
                }

                if (!dict.ContainsKey(key))
                {
                    return false;
                }

                current = dict[key];
            }

            activeObject = current;
            // The caller's array is kept by reference, not copied, so changing it afterwards also
            // changes activePath.
            activePath = path;
            return true;
        }

        /// <summary>
        /// Collects the leaf fields under parent that hold one plain value per record. It descends
        /// into child groups that occur exactly once, because those groups add no dictionary level
        /// in the loaded tree. Array fields, indexed fields and repeating groups are left out,
        /// since each needs a table of its own.
        /// </summary>
        private UEFDataField[] GetChildrenRootFields(UEFDataField parent)
        {
            List<UEFDataField> rootFields = new List<UEFDataField>();

            if (parent == null)
            {
                return rootFields.ToArray();
            }

            foreach (UEFDataField child in parent.Fields)
            {
                if (child.isElement && !child.isArrayType && !child.isIndexed)
                {
                    rootFields.Add(child);
                }
                else if (child.Fields.Length > 0 && child.Mult == UEFMultiplicity.One)
                {
                    rootFields.AddRange(GetChildrenRootFields(child));
                }
            }

            return rootFields.ToArray();
        }

        /// <summary>
        /// Fills one row: for each header, the entry's text and comment when the record has it, or
        /// null cells when it does not. It fails when a header maps to a nested dictionary, an
        /// array or an indexed entry, since those have no single cell value.
        /// </summary>
        private static Boolean getFieldProperties(Dictionary<String, Object> d, List<String> headers, out List<String> properties, out List<String> comments)
        {
            properties = null;
            comments = null;

            List<String> props = new List<String>();
            List<String> comms = new List<String>();

            if (headers == null)
            {
                return false;
            }

            if (d == null)
            {
                return false;
            }

            foreach (String header in headers)
            {
                if (d.ContainsKey(header))
                {
                    UEFEntry entry = d[header] as UEFEntry;
                    if (entry == null || entry.isArrayType || entry.isIndexed)
                    {
                        return false;
                    }

                    props.Add(entry.getStringValue());
                    comms.Add(entry.Comment);
                }
                else
                {
                    props.Add(null);
                    comms.Add(null);
                }
            }

            properties = props;
            comments = comms;
            return true;
        }

        /// <summary>
        /// Returns a new array one longer than path, with add at the end; a null in either argument
        /// gives null.
        /// </summary>
        private static String[] pathConc(String[] path, String add)
        {
            if (path == null)
            {
                return null;
            }

            if (add == null)
            {
                return null;
            }

            String[] result = new String[path.Length + 1];
            int i = 0;

            for (; i < result.Length - 1; i++)
            {
                result[i] = path[i];
            }

            result[i] = add;
            return result;
        }

        /// <summary>
        /// Depth-first search from path for the first dictionary whose property entry holds exactly
        /// value. The current dictionary is tested before its children, which are taken in
        /// enumeration order. Each step moves the shared cursor, so descending into a child is
        /// cheap: setActivePath walks only the new key. A leaf ends its branch, because its
        /// ActiveDict is null.
        /// </summary>
        private String[] findPropertyWithValue(String[] path, String property, String value)
        {
            if (path == null)
            {
                return null;
            }

            if (property == null)
            {
                // A null property matches at once and returns the starting path unchanged, which
                // is what getReferencePath gets for UEFRefType.None.
                return path;
            }

            setActivePath(path);

            Dictionary<String, Object> dict = ActiveDict;
            if (dict == null)
            {
                return null;
            }

            if (dict.ContainsKey(property))
            {
                UEFEntry entry = dict[property] as UEFEntry;
                // Strings are compared by value. The entry must be a single plain value, because
                // Value is null for arrays and indexed entries.
                if (entry != null && entry.Value == value)
                {
                    return path;
                }
            }

            foreach (String key in dict.Keys)
            {
                String[] found = findPropertyWithValue(pathConc(path, key), property, value);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the part of path beyond activePath when activePath is a prefix of it, or null
        /// otherwise. Example: activePath {A} and path {A, B, C} give {B, C}. An equal path gives
        /// an empty array, and an empty activePath returns the whole path.
        /// </summary>
        private String[] isChildPath(String[] path)
        {
            if (path == null)
            {
                return null;
            }

            if (path.Length < activePath.Length)
            {
                return null;
            }

            for (int i = 0; i < activePath.Length; i++)
            {
                if (activePath[i] != path[i])
                {
                    return null;
                }
            }

            String[] relativePath = new String[path.Length - activePath.Length];
            for (int i = 0; i < relativePath.Length; i++)
            {
                relativePath[i] = path[i + activePath.Length];
            }

            return relativePath;
        }

        /// <summary>
        /// Turns a separator-joined path into keys, moves the cursor there and picks one entry. If
        /// the node is an entry, it is returned as is and propertyName and index go unused. If it
        /// is a dictionary holding propertyName, that entry is returned; otherwise the index-th
        /// child record, in enumeration order, supplies it. Null comes back when the path fails or
        /// nothing matches.
        /// </summary>
        private UEFEntry getEntryAt(String _path, String propertyName, int index)
        {
            if (_path == null)
            {
                return null;
            }

            // Empty pieces are dropped, so leading, trailing or doubled separators add no keys.
            String[] path = _path.Split(new String[] { PathSeparator }, StringSplitOptions.RemoveEmptyEntries);

            if (!setActivePath(path))
            {
                return null;
            }

            UEFEntry entry = ActiveEntry;
            Dictionary<String, Object> dict = ActiveDict;

            if (dict != null)
            {
                if (dict.ContainsKey(propertyName))
                {
                    entry = dict[propertyName] as UEFEntry;
                }
                else
                {
                    int i = 0;
                    foreach (Object child in dict.Values)
                    {
                        if (i++ == index)
                        {
                            Dictionary<String, Object> childFields = ObjectToDict(child);
                            if (childFields.ContainsKey(propertyName))
                            {
                                entry = childFields[propertyName] as UEFEntry;
                            }
                            break;
                        }
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Null for leaf entries and for null, so callers test the result to tell the two node
        /// kinds apart.
        /// </summary>
        private static Dictionary<String, Object> ObjectToDict(Object o)
        {
            return o as Dictionary<String, Object>;
        }

        /// <summary>
        /// How often a grammar node repeats. isRequired is true for One and OneOrMore, and
        /// isMultiple for ZeroOrMore and OneOrMore. The loader opens dictionaries only for
        /// ancestors whose multiplicity is not One.
        /// </summary>
        enum UEFMultiplicity
        {
            ZeroOrOne,
            One,
            ZeroOrMore,
            OneOrMore
        }

        /// <summary>
        /// The kind of record a value refers to. Its numeric order indexes RefTypeToPath and
        /// RefTypeToPropertyString, and None (0) is what a field gets when no type is given.
        /// </summary>
        enum UEFRefType 
        {
            None,
            Signal,
            Message,
            VirtualNetwork
        }

        /// <summary>
        /// Factories and shared instances of the value parsers the grammar uses. The methods and
        /// the reference properties create a new parser on each use. The static fields below are
        /// single instances, shared by every field that names them.
        /// </summary>
        private static class UEFParsers
        {
            //multi-entry parsers
            public static DatabaseValueParser HEX(int min, int max) { return new DatabaseValueParser(min, max, "$"); }
            /// <summary>
            /// Hex ranges carry the "$" prefix that appears before stored hex values, which
            /// getMessageName and getSignals strip before parsing.
            /// </summary>
            public static DatabaseValueParser HEX(int min, int max, int null_val) { return new DatabaseValueParser(min, max, null_val, "$"); }
            public static DatabaseValueParser ENM(String[] values) { return new DatabaseValueParser(values); }
            public static DatabaseValueParser STR(int length) { return new DatabaseValueParser(length); }
            public static DatabaseValueParser STR() { return new DatabaseValueParser(-1); }

            /// <summary>
            /// The three reference parsers are built alike. The kind of record a reference targets
            /// comes from the field's UEFRefType, not from the parser.
            /// </summary>
            public static DatabaseValueParser VN_Ref
            {
                get { return new DatabaseValueParser(null, 0) { isRef = true }; }
            }
            public static DatabaseValueParser Message_Ref
            {
                get { return new DatabaseValueParser(null, 0) { isRef = true }; }
            }
            public static DatabaseValueParser Signal_Ref
            {
                get { return new DatabaseValueParser(null, 0) { isRef = true }; }
            }

            /// <summary>
            /// A parser marked this way makes the loader warn whenever a field using it appears,
            /// unless warnings are suppressed.
            /// </summary>
            public static DatabaseValueParser Obsolete(DatabaseValueParser p) { return p.setComp(DatabaseCompatabilityState.Obsolete); }
            public static DatabaseValueParser NotUsed(DatabaseValueParser p) { return p.setComp(DatabaseCompatabilityState.NotUsed); }

            //single entry parsers
            public static DatabaseValueParser BYTE = HEX(0, 255);
            public static DatabaseValueParser CHAR = new DatabaseValueParser(1);
            /// <summary>
            /// The upper bounds are the largest 29-bit and 11-bit values: (1 &lt;&lt; 29) - 1 is
            /// 536870911 and (1 &lt;&lt; 11) - 1 is 2047. Grammar ranges ending at 536870911 share
            /// the 29-bit bound.
            /// </summary>
            public static DatabaseValueParser CAN_EXT_ID = new DatabaseValueParser(0, (1 << 29) - 1, "$");
            public static DatabaseValueParser CAN_STD_ID = new DatabaseValueParser(0, (1 << 11) - 1, "$");
            /// <summary>
            /// These use the constants below; constants are fixed at compile time, so their
            /// position after these fields does not matter.
            /// </summary>
            public static DatabaseValueParser DATE = new DatabaseValueParser(DATE_REGEX);
            public static DatabaseValueParser DATE_TIME = new DatabaseValueParser(DATE_TIME_REGEX);
            public static DatabaseValueParser FIELD = default(DatabaseValueParser);
            public static DatabaseValueParser FLOAT = new DatabaseValueParser(null, 6);
            public static DatabaseValueParser INT = new DatabaseValueParser("-", 0);
            public static DatabaseValueParser UINT = new DatabaseValueParser(null, 0);

            /// <summary>
            /// Date in M/D/YYYY form, optionally quoted: month 0 to 12 and day 0 to 31, each with
            /// an optional leading zero, and a four-digit year starting with 1 or 2.
            /// </summary>
            private const String DATE_REGEX = "\"?((0?[0-9])|(1[0-2]))/((0?[0-9])|([1-2][0-9])|(3[01]))/[1-2][0-9]{3}\"?";
            /// <summary>
            /// Same date followed by a space and H:MM, with minutes 00 to 59. The hour is 1 to 23,
            /// with an optional leading zero below 10, or the time is exactly 24:00; the hour
            /// pattern has no form for 0 or 00.
            /// </summary>
            private const String DATE_TIME_REGEX = "\"?((0?[0-9])|(1[0-2]))/((0?[0-9])|([1-2][0-9])|(3[01]))/[1-2][0-9]{3} (((([0]?[1-9])|(1[0-9])|(2[0-3])):((0|[1-5])[0-9]))|(24:00))\"?";
        }

        private partial class UEFEntry : DatabaseEntry
        {
            /// <summary>
            /// Parallel lists: values[i] goes with comments[i] and, for indexed entries, with
            /// indexes[i]. A non-null indexes list is what makes an entry indexed.
            /// </summary>
            List<String> values;
            List<String> comments; //optional -> entry field can be null
            List<String> indexes;
            Boolean arrayType;
            DatabaseValueParser parser;
            UEFRefType refType;

            /// <summary>
            /// Shared by the three public shapes. For an indexed entry the given values and
            /// comments are discarded, and all three lists start empty, to be filled through
            /// AddValueAt or SetValueAt. Copy depends on this when it re-adds indexed items.
            /// </summary>
            private UEFEntry(DatabaseValueParser _parser, Boolean _arrayType, String[] _values, String[] _comments, Boolean _indexed, UEFRefType _refType)
            {
                parser = _parser;
                arrayType = _arrayType;

                if (_values != null)
                {
                    values = new List<String>(_values);
                }

                if (_comments != null)
                {
                    comments = new List<String>(_comments);
                }

                refType = _refType;

                if (_indexed)
                {
                    indexes = new List<String>();
                    comments = new List<String>();
                    values = new List<String>();
                }
            }

            /// <summary>
            /// Array entry: several values, with one comment for each.
            /// </summary>
            public UEFEntry(DatabaseValueParser _parser, String[] _values, String[] _comments, UEFRefType _refType) :
                this(_parser, true, _values, _comments, false, _refType)
            {
            }

            /// <summary>
            /// Indexed entry, empty until items are added.
            /// </summary>
            public UEFEntry(DatabaseValueParser _parser, UEFRefType _refType) : this(_parser, false, null, null, true, _refType)
            {
            }

            /// <summary>
            /// Single entry: one value and one comment, which may be null.
            /// </summary>
            public UEFEntry(DatabaseValueParser _parser, String _value, String _comment, UEFRefType _refType) :
                this(_parser, false, new String[] { _value }, new String[] { _comment }, false, _refType)
            {
            }

            /// <summary>
            /// A value is read only for a single entry with exactly one value; arrays and indexed
            /// entries give null. The setter replaces the first value or creates a one-item list,
            /// and leaves comments as they are.
            /// </summary>
            public String Value
            {
                get
                {
                    if (!isArrayType && !isIndexed && values != null)
                    {
                        if (values.Count == 1)
                        {
                            return values[0];
                        }
                    }
                    return null;
                }
                set
                {
                    if (values == null)
                    {
                        values = new List<String>(1);
                        values.Add(value);
                    }
                    else
                    {
                        values[0] = value;
                    }
                }
            }

            public DatabaseValueParser Parser
            {
                get { return parser; }
            
            }
            public override DatabaseValueParser getParser()
            {
                return Parser;
            }

            public UEFRefType RefType
            {
                get { return refType; }
            }

            /// <summary>
            /// Returns the values array for every shape; indexes and comments are not part of it.
            /// </summary>
            public override Object getValue()
            {
                return Values;
            }

            public override Boolean setValue(Object value)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            /// <summary>
            /// Never null, and a fresh copy on each read, so callers cannot alter the entry through
            /// it.
            /// </summary>
            public String[] Values
            {
                get
                {
                    if (values == null)
                    {
                        return new String[0];
                    }
                    return values.ToArray();
                }
            }

            /// <summary>
            /// Unlike Values and Comments, this is null for entries that are not indexed.
            /// </summary>
            public String[] Indexes
            {
                get
                {
                    if (indexes == null)
                    {
                        return null;
                    }
                    return indexes.ToArray();
                }
            }

            public String[] Comments
            {
                get
                {
                    if (comments == null)
                    {
                        return new String[0];
                    }
                    return comments.ToArray();
                }
            }

            /// <summary>
            /// Null unless there is exactly one comment. That holds for single entries, and also
            /// for array entries with one value.
            /// </summary>
            public String Comment
            {
                get
                {
                    if (comments == null)
                    {
                        return null;
                    }
                    else if (comments.Count != 1)
                    {
                        return null;
                    }
                    return comments[0];
                }
            }

            /// <summary>
            /// Appends one indexed item. A null key or value, a key already present, or a
            /// non-indexed entry gives false and changes nothing. The loader reports false as a
            /// rejected line, such as a second MessageStartBitPos(8) in one message.
            /// </summary>
            public Boolean AddValueAt(String _key, String _value, String _comment)
            {
                if (!isIndexed)
                {
                    return false;
                }

                if (_key == null)
                {
                    return false;
                }

                if (_value == null)
                {
                    return false;
                }

                if (indexes.Contains(_key))
                {
                    return false;
                }

                indexes.Add(_key);
                values.Add(_value);
                comments.Add(_comment);
                return true;
            }

            /// <summary>
            /// Like AddValueAt, but when the key exists it replaces the value and comment in place,
            /// keeping their position.
            /// </summary>
            public Boolean SetValueAt(String _key, String _value, String _comment)
            {
                if (!isIndexed)
                {
                    return false;
                }

                if (_key == null)
                {
                    return false;
                }

                if (_value == null)
                {
                    return false;
                }

                if (indexes.Contains(_key))
                {
                    int index = indexes.IndexOf(_key);
                    values[index] = _value;
                    comments[index] = _comment;
                }
                else 
                {
                    indexes.Add(_key);
                    values.Add(_value);
                    comments.Add(_comment);
                }
                return true;
            }

            /// <summary>
            /// Linear lookup by index text; a missing key, a null key or a non-indexed entry gives
            /// null.
            /// </summary>
            public String GetValueAt(String key)
            {
                if (!isIndexed)
                {
                    return null;
                }

                if (key == null)
                {
                    return null;
                }

                if (!indexes.Contains(key))
                {
                    return null;
                }

                int index = indexes.IndexOf(key);

                return values[index];
            }

            /// <summary>
            /// Comment counterpart of GetValueAt; it also gives null when the stored comment itself
            /// is null.
            /// </summary>
            public String GetCommentAt(String key)
            {
                if (!isIndexed)
                {
                    return null;
                }

                if (key == null)
                {
                    return null;
                }

                if (!indexes.Contains(key))
                {
                    return null;
                }

                int index = indexes.IndexOf(key);

                return comments[index];
            }

            public Boolean isArrayType
            {
                get { return arrayType; }
            }

            public Boolean isIndexed
            {
                get { return indexes != null; }
            }

            public Boolean isEnum
            {
                get { return Parser.isEnum; }
            }

            /// <summary>
            /// Valid when the lists match in length and the parser's Validate accepts all values
            /// together; a null result counts as rejection. An entry with no value list is valid.
            /// The loader uses this to drop bad array lines and to store bad single values under
            /// the default parser.
            /// </summary>
            public Boolean isValid
            {
                get
                {
                    if (values != null)
                    {
                        if (comments.Count != values.Count)
                        {
                            return false;
                        }

                        if (indexes != null && indexes.Count != values.Count)
                        {
                            return false;
                        }

                        if (Parser.Validate(values.ToArray()) == null)
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }

            /// <summary>
            /// Makes an independent entry with the same parser and reference type. Indexed items
            /// are re-added one by one; if the three lists differ in length, the copy is an empty
            /// indexed entry.
            /// </summary>
            public override DatabaseEntry Copy()
            {
                UEFEntry copy = new UEFEntry(parser, arrayType, Values, Comments, (indexes != null), RefType);

                if (indexes != null)
                {
                    if (indexes.Count == values.Count && indexes.Count == comments.Count)
                    {
                        for (int i = 0; i < indexes.Count; i++)
                        {
                            copy.AddValueAt(Indexes[i], Values[i], Comments[i]);
                        }
                    }
                }

                return copy;
            }

            public char getCharValue()
            {
                return Parser.toChar(Value);
            }

            /// <summary>
            /// These conversions read Value, so for arrays and indexed entries they hand null to
            /// the parser.
            /// </summary>
            public int getIntValue()
            {
                return Parser.toInt(Value);
            }

            public float getFloatValue()
            {
                return Parser.toFloat(Value);
            }

            public String getStringValue()
            {
                return Value;
            }

            /// <summary>
            /// Converts every value in order through the parser. For indexed entries this yields
            /// the values without their indexes.
            /// </summary>
            public int[] getIntValues()
            {
                int[] ints = new int[Values.Length];
                for (int i = 0; i < ints.Length; i++)
                {
                    ints[i] = Parser.toInt(Values[i]);
                }
                return ints;
            }

            public float[] getFloatValues()
            {
                float[] floats = new float[Values.Length];
                for (int i = 0; i < floats.Length; i++)
                {
                    floats[i] = Parser.toFloat(Values[i]);
                }
                return floats;
            }

            public char[] getCharValues()
            {
                char[] chars = new char[Values.Length];
                for (int i = 0; i < chars.Length; i++)
                {
                    chars[i] = Parser.toChar(Values[i]);
                }
                return chars;
            }
        }

        /// <summary>
        /// Parses one file into nested dictionaries, with the grammar driving two decisions. Which
        /// field names are expected next comes from the first and follow sets of CurrentField. How
        /// deep each accepted line belongs comes from the ancestor chains of the new field and the
        /// previous one. dstack holds the open dictionaries with the root at the bottom. fstack
        /// holds the grammar node of each non-root dictionary: null for a record, the block for its
        /// container. fstack.Count is kept one less than dstack.Count.
        /// </summary>
        private class UEFLoader
        {
            /// <summary>
            /// CurrentField starts at the root, so the first line is matched against the root's
            /// first set.
            /// </summary>
            public UEFLoader(UEFDataField definition)
            {
                Definition = definition;
                CurrentField = definition;
            }

            /// <summary>
            /// Reads lines in order, turns each field line into an entry and files it into the open
            /// record, opening or closing records as the field's place in the grammar changes.
            /// Messages go through bw.ReportProgress with the line count as the progress value,
            /// negated for some rejections and for the final error. Most are skipped when
            /// suppressWarnings is set, but failed indexed values and the final error are always
            /// sent. bw is used on every line, so it must not be null. Returns null on failure.
            /// </summary>
            public Database Load(String filename, System.ComponentModel.BackgroundWorker bw, Boolean suppressWarnings)
            {
                String error = "";
                StreamReader reader = null;
                FileInfo fi = null;
                long fileSize = 0;
                String line;
                int lines = 0;
                String field;
                UEFDataField f;
                String value, comment;
                UEFEntry entry;
                List<String> values = new List<String>();
                List<String> comments = new List<String>();
                long progressMarker = 0;
                int lastProgress = -1;
                Boolean opened = false;

                // A failed open only sets error; the code after the loop then reports it and
                // returns null.
                if (filename == null) { error = "Unable to open file " + filename; }
                else { try { fi = new FileInfo(filename); fileSize = fi.Length; reader = File.OpenText(filename); opened = true; } catch (Exception e) { error = e.Message; } }

                if (opened)
                {
                    Boolean aborted = false;

                    while ((line = reader.ReadLine()) != null)
                    {
                        // Cancellation is checked once per line and discards the tree built so
                        // far.
                        if (bw.CancellationPending)
                        {
                            error = "Load cancelled.";
                            aborted = true;
                            break;
                        }

                        // Progress is the whole percentage of characters read so far against the
                        // file length, reported only when it changes. Line breaks are not added to
                        // progressMarker, so it stays a little below the file size. Example: after
                        // 500 characters of a 2000 byte file the value is 25.
                        int progress = (int)((progressMarker * 100) / fileSize);

                        if (lastProgress != progress)
                        {
                            bw.ReportProgress(progress);
                            lastProgress = progress;
                        }

                        progressMarker += line.Length;
                        lines++;
                        // A line with a single token sets only value. Such lines, blank lines and
                        // comment-only lines leave field null and are ignored here.
                        ParseLine(line, out field, out value, out comment);

                        if (field != null)
                        {
                            if (field.Length > 0)
                            {
                                // An indexed field is written as Name(index), and the index part
                                // is removed before matching; MessageStartBitPos(8) matches as
                                // MessageStartBitPos.
                                String matchToken = field;
                                if (matchToken.Contains("("))
                                {
                                    matchToken = matchToken.Remove(matchToken.IndexOf('(')).Trim();
                                }

                                // The names the grammar allows next are tried first; failing that,
                                // the name is looked up anywhere in the grammar.
                                f = match(matchToken);

                                if (f == null)
                                {
                                    f = find(matchToken);

                                    if (f == null)
                                    {
                                        //unknown
                                        if (!suppressWarnings)
                                        {
                                            // A name absent from the grammar is skipped and leaves
                                            // CurrentField unchanged.
                                            bw.ReportProgress(lines, "Unknown field '" + matchToken + "'");
                                        }
                                        continue;
                                    }
                                    else
                                    {
                                        //out of place
                                        List<UEFDataField> matchSet = getMatchSet();
                                        // A known field in an unexpected place is reported with
                                        // the expected names and then accepted anyway; the block
                                        // logic below decides where it goes.
                                        if (!suppressWarnings)
                                        {
                                            String report = "Expecting ";
                                            foreach (UEFDataField i in matchSet)
                                            {
                                                report += i.Name;
                                                if (!matchSet[matchSet.Count - 1].Equals(i))
                                                {
                                                    report += ", ";
                                                }
                                            }
                                            report += " - Found " + matchToken;
                                            bw.ReportProgress(lines, report);
                                        }
                                    }
                                }

                                // From here, the expectation for the next line follows this field,
                                // whether it was matched or found out of place.
                                CurrentField = f;

                                if (f.Parser.Compatability.Equals(DatabaseCompatabilityState.NotUsed))
                                {
                                    if (!suppressWarnings)
                                    {
                                        bw.ReportProgress(lines, "Field " + f + " is not currently used.");
                                    }
                                }
                                else if (f.Parser.Compatability.Equals(DatabaseCompatabilityState.Obsolete))
                                {
                                    if (!suppressWarnings)
                                    {
                                        bw.ReportProgress(lines, "Field " + f + " is obsolete.");
                                    }
                                }

                                if (f.isArrayType)
                                {
                                    values.Clear();
                                    comments.Clear();
                                    values.Add(value.Replace(",",""));
                                    comments.Add(comment);

                                    // Array values continue onto following lines for as long as
                                    // the previous value ends with a comma; blank and comment-only
                                    // lines between them are passed over. Commas are removed from
                                    // every stored value.
                                    while ((value == null || value.EndsWith(",")) && (line = reader.ReadLine()) != null)
                                    {
                                        lines++;
                                        if (line != null)
                                        {
                                            ParseLine(line, out field, out value, out comment);

                                            if (value != null)
                                            {
                                                values.Add(value.Replace(",", ""));
                                                comments.Add(comment);
                                            }
                                        }
                                    }

                                    entry = new UEFEntry(f.Parser, values.ToArray(), comments.ToArray(), f.RefType);

                                    if (!entry.isValid)
                                    {
                                        if (!suppressWarnings)
                                        {
                                            String valId = "Values ";
                                            foreach (String id in values)
                                            {
                                                valId += id + " ";
                                            }
                                            valId += "do not match expected type for " + f;
                                            bw.ReportProgress(-lines, valId);
                                        }
                                        // An array that fails validation is dropped without being
                                        // stored, and lastField stays unchanged.
                                        continue;
                                    }
                                }
                                else if (f.isIndexed) 
                                {
                                    // The index is the text between the parentheses, so Name(8)
                                    // gives 8. The indexed entry lives in the currently open
                                    // record and gains one item per line.
                                    String index = field.Replace(f.ToString() + "(", "").Replace(")", "");
                                    
                                    if (!dstack.Peek().ContainsKey(f.Name))
                                    {
                                        dstack.Peek().Add(f.Name, new UEFEntry(f.Parser, f.RefType));
                                    }

                                    if (dstack.Peek()[f.Name].GetType().Equals(typeof(UEFEntry)))
                                    {
                                        UEFEntry e = (UEFEntry)dstack.Peek()[f.Name];

                                        // A repeated index is rejected and the line skipped.
                                        if (e.AddValueAt(index, value, comment))
                                        {
                                            entry = e;
                                        }
                                        else
                                        {
                                            bw.ReportProgress(-lines, "Unable to add indexed value " + value + " for field " + f);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        bw.ReportProgress(-lines, "Unable to add indexed value " + value + " for field " + f);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A single value that fails validation is still kept, under
                                    // the default parser, so the record keeps its text.
                                    entry = new UEFEntry(f.Parser, value, comment, f.RefType);

                                    if (!entry.isValid)
                                    {
                                        if (!suppressWarnings)
                                        {
                                            bw.ReportProgress(lines, "Value " + value + " does not match expected type for " + f);
                                        }
                                        entry = new UEFEntry(default(DatabaseValueParser), value, comment, f.RefType);
                                    }
                                }


                                // The first accepted line opens the root dictionary, which has no
                                // matching fstack item.
                                if (lastField == null)
                                {
                                    dstack.Push(new Dictionary<String, Object>());
                                }

                                // A field outside the current block closes and opens records until
                                // the open dictionaries match its place in the grammar.
                                if (!isSameBlock(f))
                                {
                                    //push/pop as appropriate
                                    List<UEFDataField> hierarchy = f.getHierarchy();
                                    List<UEFDataField> lastHierarchy;

                                    if (lastField == null)
                                    {
                                        lastHierarchy = new List<UEFDataField>();
                                        lastHierarchy.Add(hierarchy[hierarchy.Count - 1]);
                                    }
                                    else
                                    {
                                        lastHierarchy = lastField.getHierarchy();
                                    }

                                    Int32 lastIndex = 0;
                                    Int32 curIndex = 0;
                                    UEFDataField lastAncestor = null;
                                    UEFDataField curAncestor = null;
                                    UEFDataField commonAncestor = null;

                                    // Finds the nearest ancestor of the new field that is also an
                                    // ancestor of the previous one. curIndex and lastIndex end as
                                    // its position in each chain, that is, how many ancestors each
                                    // field has below it. Example: going from SignalByteOrder to
                                    // MessageID, the common ancestor is Vehicle Data Field, and
                                    // both indexes are 1.
                                    foreach (UEFDataField cur in hierarchy)
                                    {
                                        lastIndex = 0;

                                        foreach (UEFDataField last in lastHierarchy)
                                        {
                                            if (last.Equals(cur))
                                            {
                                                commonAncestor = last;
                                                break;
                                            }
                                            else
                                            {
                                                lastAncestor = last;
                                                lastIndex++;
                                            }
                                        }

                                        if (commonAncestor != null)
                                        {
                                            break;
                                        }

                                        curAncestor = cur;
                                        curIndex++;
                                    }

                                    // With no common ancestor, the load stops and the error is
                                    // reported.
                                    if (commonAncestor == null)
                                    {
                                        error = "Unable to find heirarchy match between " + lastField + " and " + f;
                                        aborted = true;
                                        break;
                                    }

                                    // Both fields are children of the same parent, but the new one
                                    // restarts it, as SignalID after SignalByteOrder does. The
                                    // open record is closed into its container and a fresh one
                                    // opened. fstack.Peek throws if no block is open.
                                    if (lastIndex == curIndex && lastIndex == 0)
                                    {
                                        fstack.Peek(); //just make sure

                                        popDict();
                                        pushDict(null);
                                    }
                                    else
                                    {
                                        // Closes each repeating block that held the previous field
                                        // below the common ancestor, with two pops each. The
                                        // record is filed under its key value, then its container
                                        // under its StringID. Groups with multiplicity One were
                                        // never opened, so they are skipped.
                                        for (int i = (lastIndex - 1); i >= 0; i--)
                                        {
                                            if (!lastHierarchy[i].Mult.Equals(UEFMultiplicity.One))
                                            {
                                                popDict();
                                                popDict();
                                            }
                                        }

                                        // Opens each repeating block above the new field,
                                        // outermost first: its container, then an empty record.
                                        // Continuing the example, Signal Block is closed and
                                        // Message Block opened.
                                        for (int i = (curIndex - 1); i >= 0; i--)
                                        {
                                            if (!hierarchy[i].Mult.Equals(UEFMultiplicity.One))
                                            {
                                                pushDict(hierarchy[i]);
                                                pushDict(null);
                                            }
                                        }

                                        // curAncestor and lastAncestor are the children of the
                                        // common ancestor that contain the new and the previous
                                        // field. If the new field's branch comes earlier and the
                                        // common ancestor repeats, a new record of that ancestor
                                        // starts. Example: RxSignalID after RxSuperInitSupervisor
                                        // closes the VN Supervision record and container, then
                                        // swaps the open Rx Signals record for a fresh one.
                                        if (curAncestor != null && lastAncestor != null)
                                        {
                                            if (curAncestor.ParentIndex < lastAncestor.ParentIndex && commonAncestor.isMultiple)
                                            {
                                                popDict();
                                                pushDict(null);
                                            }
                                        }
                                    }
                                }

                                // The entry is filed under its field Name in the record now on
                                // top; an indexed entry is the same object assigned again.
                                dstack.Peek()[f.Name] = entry;
                                this.lastField = f;
                            }
                        }
                    }

                    if (!aborted)
                    {
                        // At end of file, every open record and container is closed into its
                        // parent, leaving only the root.
                        while (dstack.Count > 1)
                        {
                            popDict();
                        }

                        // If no field line was accepted, the root was never pushed, the count is
                        // zero and the load fails.
                        if (dstack.Count != 1)
                        {
                            error = "Load error.";
                        }
                        else
                        {
                            if (reader != null)
                            {
                                reader.Close();
                            }

                            return new UEFDatabase(filename, dstack.Pop());
                        }
                    }
                }

                bw.ReportProgress(-lines, error);

                if (reader != null)
                {
                    reader.Close();
                }

                return null;
            }

            /// <summary>
            /// Decides whether f continues the record the previous field is in. It must share the
            /// parent, must not come earlier among the siblings, and must not repeat a field that
            /// occurs once. Example: SignalState(1) after SignalState(0) continues, since
            /// SignalState may repeat; SignalID after SignalByteOrder does not. Before any field,
            /// everything counts as the same block.
            /// </summary>
            private Boolean isSameBlock(UEFDataField f)
            {
                if (f == null) { return false; }

                if (lastField == null) { return true; }

                if (f.Parent != lastField.Parent) { return false; }

                if (f.ParentIndex < lastField.ParentIndex) { return false; }

                if (f.Equals(lastField) && !f.isMultiple) { return false; }

                return true;
            }

            /// <summary>
            /// Closes the top dictionary into the one below it. A record, marked by null on fstack,
            /// is keyed by the value of its block's FieldID child, such as a signal's
            /// SignalShortName. A container is keyed by its block's StringID. The guards reject
            /// empty or misaligned stacks.
            /// </summary>
            private Boolean popDict()
            {
                if (fstack.Count < 1) { return false; }
                if (dstack.Count < 1) { return false; }
                if (fstack.Count != (dstack.Count - 1)) { return false; }

                Object o = dstack.Peek();

                if (!o.GetType().Equals(typeof(Dictionary<String, Object>)))
                {
                    return false;
                }

                Dictionary<String, Object> popped = dstack.Pop();

                UEFDataField poppedField = fstack.Pop();
                String name = null;

                if (poppedField == null)
                {
                    UEFDataField block = fstack.Peek();

                    if (block == null) { return false; }

                    String key = block.FieldID;

                    if (key == null) { return false; }

                    if (!popped.ContainsKey(key))
                    {
                        // A record without its key field, which may be optional (as
                        // DeviceInterfaceNetID is), is kept under its place in the container.
                        dstack.Peek()[dstack.Peek().Count.ToString()] = popped;
                        return true;
                    }

                    // The key is the entry's single Value, so a key field must be a plain single
                    // entry.
                    UEFEntry keyEntry = (UEFEntry)popped[key];

                    name = keyEntry.getStringValue();
                }
                else
                {
                    name = poppedField.StringID;
                }

                dstack.Peek()[name] = popped;

                return true;
            }

            /// <summary>
            /// Opens a dictionary together with its grammar node, null for a record, and refuses
            /// when the stacks are already out of step.
            /// </summary>
            private Boolean pushDict(UEFDataField f)
            {
                if (fstack.Count != (dstack.Count - 1)) { return false; }

                fstack.Push(f);
                dstack.Push(new Dictionary<String, Object>());
                return true;
            }

            /// <summary>
            /// Splits one line into field, value and comment. Text after // is the comment. The
            /// rest is cut at the first run of '=', space or tab into at most two parts. Example:
            /// MessageName = "Foo" // text gives field MessageName, value "Foo" with its quotes,
            /// and comment text. A one-token line gives only a value.
            /// </summary>
            private void ParseLine(String line, out String field, out String value, out String comment)
            {
                comment = null;
                value = null;
                field = null;

                if (line == null) { return; }

                Int32 commentIndex = line.IndexOf("//");

                if (commentIndex >= 0)
                {
                    comment = line.Remove(0, commentIndex + 2).Trim();
                    line = line.Remove(commentIndex);
                }

                String[] splits = null;
                splits = line.Split(new Char[] { '=', ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);

                if (splits != null)
                {
                    if (splits.Length > 0)
                    {
                        if (splits.Length == 1)
                        {
                            value = splits[0].Trim();
                        }
                        else if (splits.Length == 2)
                        {
                            field = splits[0].Trim();
                            value = splits[1].Trim();
                        }
                    }
                }
            }

            /// <summary>
            /// Indexes every leaf field by Name for out-of-place lookups; group nodes contribute
            /// only their children. A second leaf with the same Name would make Add throw.
            /// </summary>
            private void addToDict(UEFDataField field)
            {
                if (field.isElement)
                {
                    defDict.Add(field.Name, field);
                }
                else
                {
                    foreach (UEFDataField f in field.Fields)
                    {
                        addToDict(f);
                    }
                }                
            }

            /// <summary>
            /// Returns the expected field with this name and makes it the CurrentField.
            /// </summary>
            private UEFDataField match(String s)
            {
                List<UEFDataField> matchSet = getMatchSet();
                foreach (UEFDataField f in matchSet)
                {
                    if (f.Equals(s))
                    {
                        CurrentField = f;
                        return f;
                    }
                }

                return null;
            }

            /// <summary>
            /// The name table is built on first use and kept for the rest of the loader's life.
            /// </summary>
            private UEFDataField find(String s)
            {
                if (defDict.Count == 0)
                {
                    addToDict(Definition);
                }

                if (defDict.ContainsKey(s))
                {
                    return defDict[s];
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Names allowed next: at the start, those that can open the root; afterwards, those
            /// that may follow CurrentField. recursionStack is cleared so each query starts with a
            /// fresh guard.
            /// </summary>
            private List<UEFDataField> getMatchSet()
            {
                recursionStack.Clear();

                if (CurrentField != Definition)
                {
                    return followSet(CurrentField);
                }
                else
                {
                    return firstSet(Definition);
                }
            }

            /// <summary>
            /// Leaf fields that can begin f: f itself for a leaf, or whatever can begin its first
            /// child. If f may be absent, what can come after it is added: the next sibling's first
            /// set, or the parent's follow set when f is last. Results are cached per node.
            /// Example: firstSet of Signal Block is just SignalID, which is required.
            /// </summary>
            private List<UEFDataField> firstSet(UEFDataField f)
            {
                if (f == null) { return new List<UEFDataField>(); }

                if (firstSets.ContainsKey(f)) { return firstSets[f]; }

                List<UEFDataField> fs = new List<UEFDataField>();

                if (f.isElement)
                {
                    fs.Add(f);
                }
                else
                {
                    fs.AddRange(firstSet(f.Fields[0]));
                }
                                 
                if (!f.isRequired)
                {
                    if (f.Parent == null)
                    {
                        return fs;
                    }

                    if (!f.Parent.isLastField(f))
                    {
                        fs.AddRange(firstSet(f.Parent.nextField(f)));
                    }
                    else
                    {
                        fs.AddRange(followSet(f.Parent));
                    }
                }

                firstSets[f] = fs;

                return fs;
            }

            /// <summary>
            /// Leaf fields that can come right after f. A repeating leaf may follow itself, and a
            /// repeating group may restart with its first set. Then comes the next sibling's first
            /// set, or the parent's follow set when f is last. Example: after SignalByteOrder come
            /// SignalID, restarting Signal Block, and MessageID, beginning Message Block.
            /// </summary>
            private List<UEFDataField> followSet(UEFDataField f)
            {
                if (f == null) { return new List<UEFDataField>(); }

                if (followSets.ContainsKey(f)) { return followSets[f]; }

                List<UEFDataField> s = new List<UEFDataField>();

                if (f.isMultiple)
                {
                    if (f.isElement)
                    {
                        s.Add(f);
                    }
                    else
                    {
                        // recursionStack keeps a group from expanding its own first set again
                        // while that expansion is in progress.
                        if (!recursionStack.Contains(f))
                        {
                            recursionStack.Push(f);
                            s.AddRange(firstSet(f.Fields[0]));
                            recursionStack.Pop();
                        }
                    }
                }

                if (f.Parent == null)
                {
                    return s;
                }

                if (!f.Parent.isLastField(f))
                {
                    s.AddRange(firstSet(f.Parent.nextField(f)));
                }
                else
                {
                    s.AddRange(followSet(f.Parent));
                }

                followSets[f] = s;

                return s;       
            }

            /// <summary>
            /// The grammar for this load; it shadows the outer static Definition of the same name.
            /// </summary>
            private UEFDataField Definition;
            /// <summary>
            /// The last field line that was stored, compared with each new field to decide which
            /// records to close and open.
            /// </summary>
            private UEFDataField lastField;
            /// <summary>
            /// The field the next line's expectations are computed from.
            /// </summary>
            private UEFDataField CurrentField;
            private Stack<UEFDataField> recursionStack = new Stack<UEFDataField>();

            /// <summary>
            /// Open dictionaries, root at the bottom; fstack has one grammar node for each
            /// dictionary above the root.
            /// </summary>
            private Stack<Dictionary<String, Object>> dstack = new Stack<Dictionary<String, Object>>();
            private Stack<UEFDataField> fstack = new Stack<UEFDataField>();

            /// <summary>
            /// Memo tables keyed by node. UEFDataField does not override object.Equals or
            /// GetHashCode, so keys compare by reference.
            /// </summary>
            Dictionary<UEFDataField, List<UEFDataField>> firstSets = new Dictionary<UEFDataField, List<UEFDataField>>();
            Dictionary<UEFDataField, List<UEFDataField>> followSets = new Dictionary<UEFDataField, List<UEFDataField>>();

            Dictionary<String, UEFDataField> defDict = new Dictionary<string, UEFDataField>();
        }

        /// <summary>
        /// Node of the grammar tree: a leaf describes one field line and its parser, and a node
        /// with children describes a block. Parent and ParentIndex link each child back to its
        /// parent, so sibling order and ancestor chains can be read.
        /// </summary>
        private class UEFDataField
        {
            private UEFDataField(String _name, String _string_id, DatabaseValueParser _parser, Boolean _array, UEFMultiplicity _mult, Boolean _indexed)
            {
                name = _name;
                mult = _mult;
                parser = _parser;
                indexed = _indexed;
                string_id = _string_id;
                arrayType = _array;
            }

            /// <summary>
            /// Group constructor. It claims every child by setting Parent and ParentIndex, so a
            /// node placed under two parents keeps only the later link.
            /// </summary>
            public UEFDataField(String _name, String _string_id, UEFMultiplicity _mult, UEFDataField[] _fields) : this(_name, _string_id, default(DatabaseValueParser), false, _mult, false)
            {
                fields = _fields;

                int i = 0;
                foreach (UEFDataField f in fields)
                {
                    f.Parent = this;
                    f.ParentIndex = i++;
                }
            }

            /// <summary>
            /// Repeating block whose records are keyed, when closed, by the value of the child
            /// named _field_id.
            /// </summary>
            public UEFDataField(String _name, String _string_id, String _field_id, UEFMultiplicity _mult, UEFDataField[] _fields) : this(_name, _string_id, _mult, _fields)
            {
                field_id = _field_id;
            }

            /// <summary>
            /// Leaf that is an array when _array is true.
            /// </summary>
            public UEFDataField(String _name, DatabaseValueParser _parser, UEFRefType _refType, Boolean _array, UEFMultiplicity _mult)
                : this(_name, null, _parser, _array, _mult, false)
            { refType = _refType; }

            /// <summary>
            /// Indexed leaf written as Name(index); _indexParser checks the index text.
            /// </summary>
            public UEFDataField(String _name, DatabaseValueParser _parser, UEFRefType _refType, UEFMultiplicity _mult, DatabaseValueParser _indexParser)
                : this(_name, null, _parser, false, _mult, true)
            { 
                indexParser = _indexParser;
                refType = _refType;
            }

            public UEFDataField(String _name, DatabaseValueParser _parser, UEFMultiplicity _mult)
                : this(_name, null, _parser, false, _mult, false)
            { }

            public UEFDataField(String _name, DatabaseValueParser _parser, UEFRefType _refType, UEFMultiplicity _mult)
                : this(_name, null, _parser, false, _mult, false)
            { refType = _refType; }

            public Boolean isArrayType
            {
                get { return arrayType; }
            }

            public String FieldID
            {
                get { return field_id; }
            }

            public DatabaseValueParser Parser
            {
                get { return parser; }
            }

            public DatabaseValueParser IndexParser
            {
                get { return indexParser; }
            }

            public UEFRefType RefType
            {
                get { return refType; }
            }

            public String StringID
            {
                get { return string_id; }
            }

            /// <summary>
            /// Never null, so Name comparisons need no null check.
            /// </summary>
            public String Name
            {
                get
                {
                    if (name != null)
                    {
                        return name;
                    }
                    return "";
                }
            }
            public UEFMultiplicity Mult
            {
                get { return mult; }
            }
            /// <summary>
            /// Never null; a leaf gives an empty array, which is what isElement tests.
            /// </summary>
            public UEFDataField[] Fields
            {
                get
                {
                    if (fields != null)
                    {
                        return fields;
                    }
                    return new UEFDataField[0];
                }
            }

            public Boolean isIndexed
            {
                get { return indexed; }
            }

            public Boolean isRequired
            {
                get { return Mult.Equals(UEFMultiplicity.One) || Mult.Equals(UEFMultiplicity.OneOrMore); }
            }

            public Boolean isMultiple
            {
                get { return Mult.Equals(UEFMultiplicity.OneOrMore) || Mult.Equals(UEFMultiplicity.ZeroOrMore); }
            }

            public Boolean isElement
            { get { return Fields.Length == 0; } }

            /// <summary>
            /// Ancestors from the parent up to the root, nearest first, excluding the node itself;
            /// the root's own chain is empty.
            /// </summary>
            public List<UEFDataField> getHierarchy()
            {
                List<UEFDataField> hierarchy = new List<UEFDataField>();

                for (UEFDataField f = Parent; f != null; f = f.Parent)
                {
                    hierarchy.Add(f);
                }

                return hierarchy;
            }

            /// <summary>
            /// True when f is this node's final child, checked by both position and equality.
            /// </summary>
            public Boolean isLastField(UEFDataField f)
            {
                if (f.ParentIndex != Fields.Length - 1)
                {
                    return false;
                }
                return f.Equals(Fields[Fields.Length - 1]);
            }

            /// <summary>
            /// The sibling after f, or null when f is last, has no parent link, or is not this
            /// node's child at its recorded position.
            /// </summary>
            public UEFDataField nextField(UEFDataField f)
            {
                if (f == null) { return null; }

                int pi = f.ParentIndex;
                if (pi == -1) { return null; }

                if (pi == Fields.Length - 1) { return null; }

                if (!Fields[pi].Equals(f)) { return null; }

                return Fields[f.ParentIndex + 1];
            }

            /// <summary>
            /// Depth-first search of the descendants, not this node itself, for the first whose
            /// Name equals fstring; groups count as well as leaves.
            /// </summary>
            public UEFDataField FindByName(string fstring)
            {
                foreach (UEFDataField f in Fields)
                {
                    if (f.Equals(fstring))
                    {
                        return f;
                    }
                    else
                    {
                        UEFDataField ret = f.FindByName(fstring);
                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// The same depth-first search, by StringID instead of Name.
            /// </summary>
            public UEFDataField FindByStringID(string stringID)
            {
                foreach (UEFDataField f in Fields)
                {
                    if (f.string_id == stringID)
                    {
                        return f;
                    }
                    else
                    {
                        UEFDataField ret = f.FindByStringID(stringID);
                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }

                return null;
            }
            
            /// <summary>
            /// Name comparison used to match line tokens; string.Equals is ordinal and
            /// case-sensitive.
            /// </summary>
            public Boolean Equals(String n)
            {
                if (n == null)
                {
                    return false;
                }

                if (!n.Equals(Name))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Node comparison by parser and Name. It overloads rather than overrides
            /// object.Equals, so it applies only where the static type is UEFDataField.
            /// </summary>
            public Boolean Equals(UEFDataField f)
            {
                if (f == null)
                {
                    return false;
                }

                if (!Parser.Equals(f.Parser))
                {
                    return false;
                }

                if (f.Name.Equals(Name))
                {
                    return true;
                }

                return false;
            }

            public override String ToString()
            {
                return Name;
            }

            private String name;                        // name of field
            private UEFMultiplicity mult;               // multiplicity {0/1/*/+}
            private UEFDataField[] fields;              // field child fields
            private DatabaseValueParser parser;         // parser to validate values in this field
            private DatabaseValueParser indexParser;    // parser to validate indexes in this field
            private Boolean indexed;                    // is this an indexed field
            public UEFDataField Parent;                 // field Parent
            public Int32 ParentIndex = -1;              // index of this field in Parent's children
            private String string_id;                   // internal string id of field type
            private Boolean arrayType;                  // is this an array type
            private String field_id;                    // field identifier key

            /// <summary>
            /// The kind of record this field's values refer to; None unless a reference constructor
            /// sets it.
            /// </summary>
            private UEFRefType refType;
        }
    }
}
