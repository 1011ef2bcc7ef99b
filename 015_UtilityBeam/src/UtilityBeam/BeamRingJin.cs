/*
 * Keeps a beam's ring segments as a linked list, each with a spacing, spec and length. Add folds a
 * segment that matches the tail into it, InsertSegment splices one in around existing nodes,
 * MergeAdjacent joins mergeable neighbors, and MaxSpacing reports the widest spacing.
 */
using System;
using System.Collections.Generic;
using Grand;

namespace UtilityBeam
{
	/// <summary>
	/// <para>圈的size和gap的信息</para>
	/// <para>圈层，创建时自动锁大小</para>
	/// </summary>
	public class BeamRingJin : LinkedList<BeamRingStruct>
	{

		/// <summary>
		/// 圈数
		/// </summary>
		public int lagou_num;

		/// <summary>
		/// 圈倍数
		/// </summary>
		public int lagou_beishu;

		/// <summary>
		/// 拉钩接地设置，用于flag文件补充接地筋
		/// </summary>
		public JB_ZJ Connector;

		/// <summary>
		/// 拉钩长度，用于关闭双面面板模式
		/// </summary>
		public int lagou_len;
		/// <summary>
		/// 关闭双面长度
		/// </summary>
		public List<int> lagou_lens = new List<int>();

		/// <summary>
		/// 断接加弥信息
		/// <para>{要加弥的line编号，加弥的起始位置，加弥的长度}</para>
		/// </summary>
		public List<int[]> Records = null;

		internal int[] PeakLeft;

		internal int[] PeakRight;


		public BeamRingJin()
		{
			PeakLeft = new int[] { 0, int.MinValue };
			PeakRight = new int[] { 0, int.MinValue };

		}



		public BeamRingJin(BeamSize jieMian, BeamRing ring, JB_ZJ laGou)
		{
			PeakLeft = new int[] { 0, int.MinValue };
			PeakRight = new int[] { 0, int.MinValue };

		}


		/// <summary>
		/// 滚动量的上限
		/// </summary>
		/// <returns></returns>
		internal int MaxSpacing()
		{
			if (this.First == null) return 0;

			// Starting at 0 makes an empty list or all-negative spacings yield 0.
			int max = 0;
			for (var node = this.First; node != null; node = node.Next)
			{
				max = Math.Max(max, node.Value.Spacing);
			}

			return max;
		}



		internal void RecordTriple(int a, int b, int c)
		{
			// Records stays null until the first triple is recorded.
			if (this.Records == null) this.Records = new List<int[]>();

			this.Records.Add(new int[] { a, b, c });
		}



		/// <summary>
		/// 有可能n也会有剩余，这些都需要发出
		/// </summary>
		/// <param name="molde"></param>
		internal void InsertSegment(BeamRingStruct molde)
		{
			// Nodes may cut molde through the passed insert callbacks; the walk ends once a call
			// returns true and molde's remaining len is below its spacing.
			for (var node = this.First; node != null; node = node.Next)
				if (node.Value.CutOverlap(ref molde, node, this.AddFirst, this.AddAfter, this.AddBefore) && molde.len < molde.Spacing) break;
		}



		/// <summary>
		/// Hides LinkedList's Add, so calls through an ICollection reference skip this merging.
		/// </summary>
		new public void Add(BeamRingStruct molde)
		{
			if (this.First != null)
			{
				BeamRingStruct last = this.Last.Value;
				// On a match the lengths are summed into the tail, for example 4 plus 6 gives 10,
				// and no new node is added.
				if (last.Spacing == molde.Spacing
					&& last.Spec == molde.Spec
					&& last.wJieMian.ToString() == molde.wJieMian.ToString()
					&& last.nJieMian.ToString() == molde.nJieMian.ToString()
					) { last.len += molde.len; this.Last.Value = last; return; }
			}

			//新增节点
			this.AddLast(molde);
		}



		internal void MergeAdjacent()
		{
			if (this.First == null) return;

			var node = this.First;
			while (node != null)
			{
				var next = node.Next;
				if (next != null)
				{
					if (node.Value.IsHeBing(next.Value))
					{
						var value = node.Value;
						value.len += next.Value.len;
						node.Value = value;

						this.Remove(node.Next);
						// Staying on the same node lets it absorb several neighbors in turn:
						// mergeable lengths 3, 4, 5 become one node of 12.
						continue;
					}
				}

				node = node.Next;


			}
		}




	}


}
