/*
 * Builds a flashing sequence from an XML description and runs it. Each factory overload walks the
 * root's Actions, Files and Commands groups, turns every step into a node and gives it a sort key
 * with the group's Position in the upper sixteen bits and the step's Position in the lower bits.
 * The list is then sorted by that key. Execute sorts again and runs the nodes one after another,
 * stopping at the first that returns false. The first overload wraps each Files group in one
 * FilesNode that holds its FileNodes, while the FTP overload adds each file step directly. MaxPST
 * and FreeSpace are only read from the root and stored.
 */
using RaceCon.Common;
using RaceCon.DeviceLayer.FlashEcu;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RaceCon.Common
{
    /// <summary>
    /// The root of the sequence, built from XML, that runs its child steps in position order and
    /// stops at the first failure.
    /// </summary>
    public class FlashingNode : FlashingNodeBase
    {
        /// <summary>
        /// The field is returned as it is by FlashingSequence, so callers and Execute work on this
        /// same list instance and sort it in place.
        /// </summary>
        private readonly List<FlashingNodeBase> mFlashingSequence = new List<FlashingNodeBase>();
        private string mMaxPST;
        private string mFreeSpace;

        /// <summary>
        /// Returns null when the node is missing; unknown child elements are ignored.
        /// </summary>
        internal static FlashingNode CreateFlashingNodeFromXml(XmlNode node, FlashFirmware flashFirmware, UnpackPST pst)
        {
            // A null node yields null rather than an empty sequence.
            if (node != null)
            {
                var flashingSequence = new FlashingNode();
                flashingSequence.MaxPST = node.GetAttrValueWithFallback("MaxPST", "");
                flashingSequence.FreeSpace = node.GetAttrValueWithFallback("FreeSpace", "");

                if (node.HasChildNodes)
                {
                    foreach (XmlNode oneNode in node.ChildNodes)
                    {
                        // A missing or unparsable position becomes 0.
                        var position = oneNode.GetAttrValueWithFallback("Position", "").ToInteger(0);
                        switch (oneNode.Name)
                        {
                            case "Actions":
                                foreach (XmlNode message in oneNode.ChildNodes)
                                {
                                    var attrPosition = message.GetAttrValueWithFallback("Position", "").ToInteger(0);
                                    // Key example: group Position 2 and step Position 5 give 2 <<
                                    // 16 | 5 = 131077. That sorts after every step of group 1 and
                                    // before every step of group 3, as long as step positions stay
                                    // between 0 and 65535.
                                    flashingSequence.FlashingSequence.Add(new MessageNode(message.GetAttrValueWithFallback("Title", ""),
                                                                                          message.GetAttrValueWithFallback("Text", ""),
                                                                                          message.GetAttrValueWithFallback("Options", ""),
                                                                                          message.GetAttrValueWithFallback("Pattern", ""),
                                                                                          position << 16 | attrPosition));
                                }
                                break;

                            case "Files":
                                var dst = oneNode.GetAttrValueWithFallback("Destination", "");
                                var src = oneNode.GetAttrValueWithFallback("Source", "");
                                // Only the exact string "True" counts, so "true" or a missing
                                // attribute gives false; TempName below follows the same rule.
                                var mandatory = oneNode.GetAttrValueWithFallback("Mandatory", "").Equals("True");

                                // The file steps are gathered into their own list and handed to a
                                // single FilesNode, together with the group's shared Destination
                                // and Mandatory flag.
                                var ftpActions = new List<FileNode>();
                                foreach (XmlNode oneFTPAction in oneNode.ChildNodes)
                                {
                                    if (oneFTPAction is XmlComment)
                                        continue;

                                    // A failed parse leaves the default value, PutFile.
                                    System.Enum.TryParse<FileAction>(oneFTPAction.GetAttrValueWithFallback("Exec", ""), out var execAction);
                                    var filePattern = oneFTPAction.GetAttrValueWithFallback("Pattern", "");
                                    var timeout = oneFTPAction.GetAttrValueWithFallback("Timeout", "").ToInteger(0);
                                    var useTempName = oneFTPAction.GetAttrValueWithFallback("TempName", "").Equals("True");
                                    var attrPosition = oneFTPAction.GetAttrValueWithFallback("Position", "").ToInteger(0);
                                    // Sources are resolved below the random unpack folder, and
                                    // file nodes keep only their own position because the files
                                    // node orders them by list order.
                                    ftpActions.Add(new FileNode(execAction, filePattern, timeout, dst, Path.Combine(pst.RandDir, src), useTempName, flashFirmware, attrPosition));
                                }
                                // The FilesNode's key has a step part of 0. It sorts before any
                                // step of the same group position whose step part is above 0, and
                                // ties with any whose step part is 0.
                                flashingSequence.FlashingSequence.Add(new FilesNode(dst, mandatory, ftpActions, flashFirmware, position << 16));
                                break;

                            case "Commands":
                                foreach (XmlNode command in oneNode.ChildNodes)
                                {
                                    // Comments are skipped here and in Files; in Actions a
                                    // comment child would also become a node.
                                    if (command is XmlComment)
                                        continue;

                                    var cmdExec = command.GetAttrValueWithFallback("Exec", "");
                                    var cmdPattern = command.GetAttrValueWithFallback("Pattern", "");
                                    var cmdTimeout = command.GetAttrValueWithFallback("Timeout", "").ToInteger(0);
                                    var cmdInterval = command.GetAttrValueWithFallback("Interval", "").ToInteger(0);
                                    // The interval pattern is lowercased, so it matches
                                    // case-sensitively only against lowercase output.
                                    var cmdIntervalPattern = command.GetAttrValueWithFallback("IntervalPattern", "").ToLower();
                                    var cmdPosition = command.GetAttrValueWithFallback("Position", "").ToInteger(0);
                                    // CommandNode treats timeout and interval as milliseconds; an
                                    // interval of 0 makes the command a single send-and-wait, and
                                    // a nonzero one makes it a polling loop bounded by the
                                    // timeout.
                                    flashingSequence.FlashingSequence.Add(new CommandNode(cmdExec, cmdPattern, cmdTimeout, cmdInterval, cmdIntervalPattern, flashFirmware, position << 16 | cmdPosition));
                                }
                                break;
                        }
                    }
                }

                // List.Sort is unstable, so nodes with equal positions may run in any order.
                flashingSequence.FlashingSequence.Sort((n1, n2) => { return n1.Position.CompareTo(n2.Position); });

                return flashingSequence;
            }
            return null;
        }

        /// <summary>
        /// The FTP flasher's sequence from the same description: its files go over FTP and its
        /// commands over Telnet.
        /// </summary>
        internal static FlashingNode CreateFlashingNodeFromXml(XmlNode node, FlashFTPFirmware flashFtpFirmware, UnpackPST pst)
        {
            // Same null rule as the first overload. The HasChildNodes check is left out because an
            // empty ChildNodes list simply adds no steps.
            if (node == null)
                return null;
            var flashingSequence = new FlashingNode
            {
                MaxPST = node.GetAttrValueWithFallback("MaxPST", ""),
                FreeSpace = node.GetAttrValueWithFallback("FreeSpace", "")
            };
            // Every group's children are walked before its name is checked, so the children of an
            // unknown group are read and then dropped by the switch.
            foreach (XmlNode oneNode in node.ChildNodes)
            {
                var position = oneNode.GetAttrValueWithFallback("Position", "").ToInteger(0);
                foreach (XmlNode step in oneNode.ChildNodes)
                {
                    // Comments are skipped in all three groups here, Actions included.
                    if (step is XmlComment)
                        continue;
                    var stepPosition = position << 16 | step.GetAttrValueWithFallback("Position", "").ToInteger(0);
                    // Timeout is read for every step, but only the FTP and Telnet nodes are given
                    // it.
                    var timeout = step.GetAttrValueWithFallback("Timeout", "").ToInteger(0);
                    switch (oneNode.Name)
                    {
                        case "Actions":
                            flashingSequence.FlashingSequence.Add(new MessageNode(step.GetAttrValueWithFallback("Title", ""), step.GetAttrValueWithFallback("Text", ""),
                                step.GetAttrValueWithFallback("Options", ""), step.GetAttrValueWithFallback("Pattern", ""), stepPosition));
                            break;
                        case "Files":
                            // A failed parse leaves the enum's default value.
                            System.Enum.TryParse<FTPAction>(step.GetAttrValueWithFallback("Exec", ""), out var ftpAction);
                            // Each FTP step takes Destination and Source from its group and goes
                            // straight into the sequence with its full group-and-step key, so
                            // there is no wrapper node here.
                            flashingSequence.FlashingSequence.Add(new FTPNode(ftpAction, step.GetAttrValueWithFallback("Pattern", ""), timeout,
                                oneNode.GetAttrValueWithFallback("Destination", ""), Path.Combine(pst.RandDir, oneNode.GetAttrValueWithFallback("Source", "")),
                                step.GetAttrValueWithFallback("TempName", "").Equals("True"), flashFtpFirmware, stepPosition));
                            break;
                        case "Commands":
                            flashingSequence.FlashingSequence.Add(new TelnetNode(step.GetAttrValueWithFallback("Exec", ""), step.GetAttrValueWithFallback("Pattern", ""), timeout,
                                step.GetAttrValueWithFallback("Interval", "").ToInteger(0), step.GetAttrValueWithFallback("IntervalPattern", "").ToLower(), flashFtpFirmware, stepPosition));
                            break;
                    }
                }
            }
            flashingSequence.FlashingSequence.Sort((n1, n2) => n1.Position.CompareTo(n2.Position));
            return flashingSequence;
        }

        /// <summary>
        /// The root takes position 0; ordering applies only to the steps it holds.
        /// </summary>
        public FlashingNode() : base(0)
        {
        }

        public override bool Execute()
        {
            // Sorted again because the sequence list is public and can be changed after loading.
            FlashingSequence.Sort((node1, node2) => { return node1.Position.CompareTo(node2.Position); });

            // Steps run one at a time in key order. The first false return ends the run and skips
            // every later step, and an empty sequence returns true. An exception from a step is
            // not caught here.
            foreach (FlashingNodeBase oneNode in FlashingSequence)
            {
                if (!oneNode.Execute())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Filled from the root's MaxPST attribute; the sequence itself never reads it.
        /// </summary>
        public string MaxPST
        {
            get => mMaxPST;
            set => mMaxPST = value;
        }

        /// <summary>
        /// Filled from the root's FreeSpace attribute and, like MaxPST, kept as a string without
        /// parsing.
        /// </summary>
        public string FreeSpace
        {
            get => mFreeSpace;
            set => mFreeSpace = value;
        }

        public List<FlashingNodeBase> FlashingSequence => mFlashingSequence;
    }
}
