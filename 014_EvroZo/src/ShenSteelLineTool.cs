/*
 * Turns selected FaBanLine entities into steel frame lines and replaces the originals inside one
 * recorded editor change per selection. Each pass takes the first queued line, gathers every other
 * line that Align accepts against it, sorts the group by Offset and hands it to SS_build. SS_build
 * splits the sorted group into runs whose starts and ends stay in line. Each run goes to Build,
 * which makes one SteelLine per line for one or two lines, or a single middle line for three or
 * more. Lines SS_build leaves unused go back on the queue, and the prompt repeats until it returns
 * a status other than OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snow;
using Grand;

namespace EvroZo
{
    public static class ShenSteelLineTool
    {
        public static void FaBanShenChenGangJin(object ob)
        {
            // ob must be a Snow.Editor, or this cast throws.
            Snow.Editor editor=(Snow.Editor)ob;
            while(true)
            {
                
                // The filter lets only FaBanLine entities be picked, so the cast when building
                // each LineInfo cannot fail.
                PromptEntitySResult pse=editor.SelectEntityS("Select Shen Steel Lines To Create Frame Line",
                    e=>e is FaBanLine);
                // Any status other than OK, such as a cancel, ends the whole command.
                if(pse.Status!=PromptStatus.OK)return;
                List<LineInfo> lines = pse.Value.Select(e=>new LineInfo((FaBanLine)e)).ToList();
              
                editor.StartRecord();
                // The picked entities are removed inside the record, before their replacements are
                // added.
                editor.Remove(pse.Value);
                // The loop always ends: SS_build uses a whole group under three lines and at least
                // its first line otherwise, so every pass shrinks the queue.
                while(lines.Count>0)
                {
                   LineInfo line=lines[0];lines.RemoveAt(0);
                   // Align is called on each candidate with the picked line as argument, so it can
                   // flip each candidate and set its Offset.
                   line.Offset=0;
                   List<LineInfo> ss= lines.Where(e=>e.Align(line)).ToList();
                   foreach(LineInfo ll in ss)
                       lines.Remove(ll);
                   ss.Add(line);
                    
                   // The picked line has Offset 0, so after sorting, lines on one side of it come
                   // before it and lines on the other side after it.
                   ss = ss.OrderBy(a=>a.Offset).ToList();
                   SS_build(editor, ss);
                   // ss now holds only the lines SS_build did not use. They are queued again and
                   // keep their Offset until one of them is picked.
                   if(ss.Count>0)
                       lines.AddRange(ss);
                }   
                editor.EndRecord();
                editor.ClearSeleEntityS();
                editor.Created(null);
                editor.Draw();
                editor.Commit();
            }
            

        }
        /// <summary>
        /// Groups under three lines are built whole. Otherwise the first two lines start a run and
        /// set normals from the first start to the second start and from the first end to the
        /// second end. Each next line joins only if its start and its end both measure at most 10
        /// against those normals. Example: starts at (0,0) and (0,100) give a normal along x, so a
        /// start at (0,200) measures 0 and joins, while one at (50,200) measures 50 and ends the
        /// run.
        /// </summary>
        static void SS_build(Editor a,List<LineInfo> SS )
        {
            if(SS.Count<3)
            {
                Build(a,SS);
                SS.Clear();
                return;
            }
            List<LineInfo> rett = new List<LineInfo>();
            // n counts the lines still needed to start the run. Removing at i and then stepping i
            // back keeps the index on the next line.
            int n = 2;
            Point2d p1=new Point2d(), p2=new Point2d();
            Vector2d vN=new Vector2d(),vn=new Vector2d();
            for(int i=0;i<SS.Count;i++)
            {
                if(n>0)
                {
                    if(n==2)
                    {
                        rett.Add(SS[i]);
                        p1=SS[i].Start;
                        p2=SS[i].End;

                    }
                    else if(n==1)
                    {
                        rett.Add(SS[i]);
                        vN=(SS[i].Start-p1).Normal().Rotate90();
                        vn=(SS[i].End-p2).Normal().Rotate90();
                    }
                    n--;
                    SS.RemoveAt(i);
                    i--;
                }
                else
                {
                    double dis1=vN*(SS[i].Start-p1);
                    double dis2=vn*(SS[i].End-p2);
                    if(Math.Abs(dis1)>10 || Math.Abs(dis2)>10)
                    {
                        // A run that breaks after only two lines builds just the first one. The
                        // second goes back to the front of SS so it can start the next group.
                        if(rett.Count==2)
                        {
                            SS.Insert(0,rett[1]);
                            rett.RemoveAt(1);
                        }
                        Build(a,rett);
                        // Lines not yet reached stay in SS for the caller to queue again.
                        return;
                    }
                    else
                    {
                        vN=(SS[i].Start-rett[0].Start).Normal().Rotate90();
                        vn=(SS[i].End-rett[0].End).Normal().Rotate90();
                        rett.Add(SS[i]);
                        SS.RemoveAt(i);
                        i--;
                    }
                }
            }
            if(rett.Count>0)Build(a,rett);
        }
        /// <summary>
        /// One line gives one SteelLine. Two lines give one each, with t.SL set to 1. Three or more
        /// give a single SteelLine from the midpoint of the first and last starts to the midpoint
        /// of the first and last ends, with custom lengths taken from the first and last lines. In
        /// every case the section data comes from the first line.
        /// </summary>
        static void Build(Editor a,List<LineInfo> SS)
        {
 
            if( SS.Count==0){return;}
            SL_2JB_2ZJ t=new SL_2JB_2ZJ(SS.Count,SS[0].Line.JB.JB,
                SS[0].Line.JB.ZJ,JB.JB_na,ZJ.ZJ_na);
            if(SS.Count==1)
                Build(a,SS[0],new SteelLine(t,SS[0].Start,SS[0].End,0.5));
            if(SS.Count==2)
            {
                t.SL=1;
                Build(a,SS[0],new SteelLine(t,SS[0].Start,SS[0].End,0.5));
                Build(a,SS[1],new SteelLine(t,SS[1].Start,SS[1].End,0.5));
            }
            if(SS.Count>2)
            {
                Point2d P1=new SegmentLine2d(SS[0].Start,SS.Last().Start).MidPoint;
                Point2d P2=new SegmentLine2d(SS[0].End,SS.Last().End).MidPoint;
                SteelLine s=new SteelLine(t,P1,P2,0.5);
                
                s.SetCustomLen(SS[0].RoundedLength(),SS.Last().RoundedLength());
                Build(a,SS[0],s);
            }
        }
        /// <summary>
        /// Copies the end types and layer from the source FaBanLine and applies the shared YuanCai,
        /// Joint and JointText before adding the line to the editor.
        /// </summary>
        static void Build(Editor a,LineInfo b,SteelLine c)
        {
            c.LEnd=b.Line.LEnd;
            c.REnd=b.Line.REnd;
            c.BZstring="";
            c.NumString=b.Line.Layer;
            c.Layer="Frames&Lines_"+b.Line.Layer;
            c.YuanCai=YuanCai;
            c.JeTouJiShuan(Joint,JointText);
            a.AddEntity(c,true);

        }
        
		/// <summary>
		/// Every Build call reads these statics, so changing them affects all lines made
		/// afterwards.
		/// </summary>
		public static JointType Joint=JointType.Daje;
		
		public static string JointText="";
		
		public static int YuanCai=9000;
		
		
		
		
		/// <summary>
		/// Align may swap Start and End, so the built lines take their positions from these fields
		/// rather than from the entity.
		/// </summary>
		private class LineInfo
		{
			public FaBanLine Line;
			
			public Point2d Start,End;
			
			public Point2d Mid,Cross;
			
			public Vector2d Dir;
			
			public double Offset;
			
			public LineInfo(FaBanLine a)
			{
				this.Line=a;
				this.Start=(a).StartPoint().To2d();
				this.End=(a).EndPoint().To2d();
				this.Dir=(this.End-this.Start).Normal();
				this.Mid=this.Cross=new SegmentLine2d(this.Start,this.End).MidPoint;
			}
			
			public bool IsParallel(LineInfo a)
			{
				// Parallelism is checked by SegmentLine2d.isParallel with a tolerance argument of
				// 10.
				return new SegmentLine2d(this.Start,this.End).isParallel(new SegmentLine2d(a.Start,a.End),10);
			}
			
			public bool Align(LineInfo a)
			{
				// A candidate is accepted only if it has the same JB and is parallel. In addition,
				// the % values for a's Start and End against this.Mid must have opposite signs.
				if(this.Line.JB!=a.Line.JB)return false;;
				if(!IsParallel(a))return false;
				
				Vector2d V_clcic=this.Dir.Rotate90();
				double d1=V_clcic%(a.Start-this.Mid);
				double d2=V_clcic%(a.End-this.Mid);
				if(!(d1>0&&d2<0)&&!(d1<0&&d2>0))  return false;
				
				d1=V_clcic*(a.Start-this.Mid);
				d2=V_clcic*(a.End-this.Mid);
				double r1=d1/(d1-d2);
				a.Cross=a.Start+(a.End-a.Start)*r1;
				// Align changes both lines: Offset and possibly the direction are stored on this,
				// while Cross is stored on a. Offset is measured before any flip.
				Offset=a.Dir.Rotate90()*(this.Start-a.Start);
				// Reverse this so every line in a group runs the same way as the line it is aligned to.
				// This keeps Start and End pairing valid in SS_build.
				if(a.Dir*this.Dir<0)
				{
				    Point2d p2=this.Start;
				    this.Start=this.End;
				    this.End=p2;
				    this.Dir=this.Dir.R();
				}
				return true;
			}
			
			public int RoundedLength()
			{
				// This rounded length becomes a custom length when three or more lines form one
				// run.
				return UtilityB.GetLen_1((End-Start).Length(),true);
			}
		}

    }
}
