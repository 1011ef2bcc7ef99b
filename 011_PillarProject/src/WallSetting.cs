using Grand;

namespace PillarProject
{
    /// <summary>
    /// The project's wall starter-bar settings (墙柱插筋设置), saved under the project's
    /// "WallSetting" node: the two staggered end offsets that neighbouring wall bars alternate
    /// between, and the top and bottom hook lengths (negative bends the other way).
    /// </summary>
    internal class WallSetting
    {
        internal int mGaoZhuang;
        internal int mDiZhuang;
        internal int mTopGou;
        internal int mBotGou;

        internal void WriteXml(XmlWriteNode node)
        {
            node.Add("高桩", mGaoZhuang);
            node.Add("低桩", mDiZhuang);
            node.Add("上弯钩", mTopGou);
            node.Add("下弯钩", mBotGou);
        }

        internal void ReadXml(XmlReadNode node)
        {
            mGaoZhuang = node.Read<int>("高桩", 0);
            mDiZhuang = node.Read<int>("低桩", 0);
            mTopGou = node.Read<int>("上弯钩", 0);
            mBotGou = node.Read<int>("下弯钩", 0);
        }
    }
}
