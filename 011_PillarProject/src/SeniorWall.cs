using System.Runtime.CompilerServices;
using PillarOper;
using Snow;

namespace PillarProject
{
	/// <summary>
	/// 高级剪力墙构件定义
	/// </summary>
	class SeniorWall : WallStickBase
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SeniorWall()
		{
		}
	}
}
