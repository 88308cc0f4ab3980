/*
 * Names the channels XML file and the element and attribute names used in it, so every user of
 * these names shares one spelling.
 */
namespace RaceCon.FunctionLayer.BoxModel.Definitions.Xml
{
    internal static class ChannelXmlDefinition
    {
        #region Constants (1)
        public const string ChannelXmlFileName = "channels.xml";
        #endregion Constants

        #region Fields (5)

        public const string ChannelListXmlTag = "ChannelList";
        public const string ChannelXmlTag = "Channel";
        public const string DLPChannelsXmlTag = "DLPChannels";
        public const string MasterChannelsXmlTag = "MasterChannels";
        public const string NameXmlAttribute = "name";

        #endregion Fields
    }
}
