/*
 * Builds a group of line candidates. It starts unordered with one line and takes further lines of
 * near-equal length. Once a line passes IsAlignedWith, the group becomes an ordered run that grows
 * only at its ends, and only when the new length step matches the neighbouring step within 5.
 * ComputeExtent reports the group's length range.
 */
using System;
using Grand;
using System.Collections.Generic;
using System.Linq;
using LineSegments;
namespace LineGrouping{
internal class CandidateGroup{
public bool IsOrdered;
public List<LineCandidate> Candidates;
public int Tolerance;
public Grand.SLength ComputeExtent(){
if(IsOrdered){
Candidates.Sort((a,b)=> a.Length.CompareTo(b.Length));
return new Grand.SLength( GeometryExtensions.GeometryHelpers.RoundIntTenDecimals(Candidates[0].Length) ,GeometryExtensions.GeometryHelpers.RoundIntTenDecimals(Candidates.Last().Length)  );}
else return new Grand.SLength(GeometryExtensions.GeometryHelpers.RoundIntTenDecimals(Candidates[0].Length) ) ;}
public CandidateGroup( LineCandidate first , int tolerance){
IsOrdered = false;
Candidates = new List<LineCandidate>(){first};
Tolerance = tolerance;}
public bool TryAddCandidate(LineCandidate candidate){
LineCandidate 别 = candidate.Clone();
// A multi-member unordered group accepts only near-equal lengths, while a single member with a
// differing length falls through to the alignment test.
if(!IsOrdered){bool _o = Math.Abs(Candidates[0].Length - 别.Length) < Tolerance;
if( Candidates.Count > 1){
if(!_o) return false;
Candidates.Add(别);
return true ;}
else if( Candidates.Count == 1 && _o ){
Candidates.Add(别);
return true;}
}
var x_0 = 0.0;var x_1 = 0.0;
var h0 = Candidates[0].IsAlignedWith(别,ref x_0);
var h1 = false;
if(Candidates.Count > 1 && !h1 ) h1 = Candidates.Last().IsAlignedWith(别,ref x_1 );

// A negative offset puts the newcomer after the first candidate; otherwise it goes before it.
if(Candidates.Count == 1){if(h0){if(x_0 < 0) Candidates.Add(别); else Candidates.Insert(0, 别); IsOrdered = true; return true;}
				else if(h1){if(x_1 < 0) Candidates.Insert(0, 别); else Candidates.Add(别); IsOrdered = true; return true;}
				else return false;}
				
else if(h0){double q1 = Math.Abs(别.Length - Candidates[0].Length ), q2 = Math.Abs(Candidates[1].Length - Candidates[0].Length );
// For example, first 100 and second 110 give q2 10, and a newcomer of 120 gives q1 20, which is
// off by 10 and so rejected.
if(Math.Abs(q1-q2) > 5 ) return false;  

Candidates.Insert(0 , 别);return true;}

else{if(!h1) return false;
double q1 = Math.Abs(别.Length - Candidates.Last().Length);
double q2 = Math.Abs(Candidates[Candidates.Count - 2].Length - Candidates.Last().Length );
if(Math.Abs(q1-q2) > 5 ) return false;  
Candidates.Add(别);return true;}}}}
