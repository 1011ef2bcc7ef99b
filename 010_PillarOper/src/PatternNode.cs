using System.Windows.Forms;

namespace PillarOper
{
    /// <summary>
    /// 面板类型的结构树的节点类型
    /// </summary>
    public class PatternNode : TreeNode
    {

    }

}
