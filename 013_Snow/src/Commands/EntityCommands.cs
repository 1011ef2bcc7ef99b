/*
 * Runs editor commands: delete, repeated copy, move, mirror copy, scale, rotate, explode, text
 * placement and UCS rotation. Most commands first take the editor's last selection set, and prompt
 * the user to pick entities only when that set is null. They then ask for points or values, and
 * any prompt status other than the expected ones ends the command. Drawing changes are wrapped
 * between StartRecord and EndRecord on the editor. Commands that change existing entities add a
 * RevokeModify for each one before transforming it, and call Created afterwards. Copies are made
 * with Copy plus Transform and added through AddEntitys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Commands
{
    static class EntityCommands
    {
        /// <summary>
        /// ScaleSelection uses this factor when its input prompt returns status None, and also
        /// shows it inside that prompt's text; the shown code never assigns it.
        /// </summary>
        static double DefaultScaleFactor = 0.5;
        /// <summary>
        /// DELETE CONDITION
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DeleteSelection(Snow.Editor editor)
        {


            // A non-null preselection is removed directly; every other command below starts with
            // the same preselection check.
            Snow.Entity[] entitys = editor.GetLastSelectionSet();

            // The record is started before the branch, and every return below ends it with a
            // matching EndRecord.
            editor.StartRecord();
            if (entitys != null)
            {

                editor.Remove(entitys);
                editor.EndRecord();
                return;
            }

            // With no preselection the user picks entities; a status other than OK removes
            // nothing.
            Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5360), null);
            if (res.Status != Snow.PromptStatus.OK)
            {
                editor.EndRecord();
                return;
            }
            editor.Remove(res.Value);
            editor.EndRecord();
        }
        /// <summary>
        /// COPY CONDITION
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ArrayCopyAlongPath(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5372), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            // This is the base point for every copy: each later offset is measured from it, not
            // from the previous copy.
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5384));
            if (p1.Status != Snow.PromptStatus.OK)
                return;
            // One record spans the whole loop, so all copies placed in this run sit in the same
            // record.
            editor.StartRecord();
            while (true)
            {
                // Each pass asks for a destination while CopyEntityJig previews the selection
                // relative to p1. Any status other than OK, such as a cancel, ends the loop and
                // keeps the copies already placed.
                Snow.PromptPointResult p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5396),
                    new Snow.CopyEntityJig(p1.Value, entitys, 0));
                if (p2.Status != Snow.PromptStatus.OK)
                    break;
                // The offset is p2 minus p1: a base of (0,0,0) and a pick of (10,5,0) translate
                // every copy from this pass by (10,5,0).
                Grand.Matrax3d m = Grand.Matrax3d.CreateTranslated(p2.Value - p1.Value);
                {
                    // The originals stay untouched; each copy is a fresh Copy of a source entity
                    // transformed by m.
                    Snow.Entity[] ents = entitys.Select(u => { Snow.Entity e = u.Copy(); e.Transform(m); return e; }).ToArray();
                    editor.AddEntitys(ents);
                }
            }
            // Reached only when the loop breaks, including when no copy was placed.
            editor.EndRecord();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MoveCopyEntities(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5410), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5422));
            if (p1.Status != Snow.PromptStatus.OK)
                return;
            editor.StartRecord();
            // This uses the same preview jig as ArrayCopyAlongPath but asks only once, and closes
            // the open record if the pick fails.
            Snow.PromptPointResult p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5434),
                new Snow.CopyEntityJig(p1.Value, entitys, 0));
            if (p2.Status != Snow.PromptStatus.OK)
            {
                editor.EndRecord();
                return;
            }
            // Unlike the copy commands, the selected entities themselves are moved. Each one's
            // RevokeModify is created and added before its Transform, then Created is called on
            // it.
            foreach (var u in entitys)
            {
                editor.AddRecord(new Snow.RevokeModify(u));
                u.Transform(Grand.Matrax3d.CreateTranslated(p2.Value - p1.Value));
                u.Created();
            }
            editor.EndRecord();
        }
        /// <summary>
        /// MIRROR CONDITION
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MirrorCopyEntities(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5448), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5460));
            if (p1.Status != Snow.PromptStatus.OK)
                return;
            editor.StartRecord();
            // The jig is kept in a variable because, after the pick, it also supplies the
            // reflection matrix.
            Snow.CopyEntityJig e = new Snow.CopyEntityJig(p1.Value, entitys, 1);
            Snow.PromptPointResult p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5472), e);
            if (p2.Status != Snow.PromptStatus.OK)
            {
                editor.EndRecord();
                return;
            }
            // The reflection comes from the jig, which was built with p1, given the second point
            // p2; it is applied only to the copies.
            Grand.Matrax3d m = e.Mirror(p2.Value);
            {
                Snow.Entity[] ents = entitys.Select(u => { Snow.Entity o = u.Copy(); o.Transform(m); return o; }).ToArray();
                editor.AddEntitys(ents);
            }
            editor.EndRecord();
        }
        /// <summary>
        /// 比例
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ScaleSelection(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5486), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5498));
            if (p1.Status != Snow.PromptStatus.OK)
                return;
            // The prompt text embeds the current default factor between two looked-up strings.
            Snow.PromptInputString ips = editor.InputString(StringTable.StringLookup.kKFohySiAA(5510) + DefaultScaleFactor +
                StringTable.StringLookup.kKFohySiAA(5526));
            // Status None keeps the default of 0.5. OK parses the text, and a factor of zero or
            // less ends the command without changes; any other status also ends it.
            double v = DefaultScaleFactor;
            if (ips.Status == Snow.PromptStatus.OK)
            {
                v = Snow.Utility.Val(ips.Value);
                if (v <= 0) return;
            }
            else if (ips.Status != Snow.PromptStatus.None)
                return;
            // X and Y are scaled by v while Z keeps a factor of 1.
            Grand.Matrax3d s = Grand.Matrax3d.CreateScaled(v, v, 1);
            // The translation by p1, the scale and the translation by -p1 are combined into one
            // matrix, the usual form for scaling about a point other than the origin.
            Grand.Matrax3d m = Grand.Matrax3d.CreateTranslated(new Grand.Vector3d(p1.Value.X, p1.Value.Y, p1.Value.Z)) * s;
            m *= Grand.Matrax3d.CreateTranslated(new Grand.Vector3d(-p1.Value.X, -p1.Value.Y, -p1.Value.Z));
            // The record starts only after every prompt has succeeded, so a scale that ends early
            // opens no record.
            editor.StartRecord();
            foreach (var u in entitys)
            {
                editor.AddRecord(new Snow.RevokeModify(u));
                u.Transform(m);
                u.Created();
            }
            editor.EndRecord();
        }
        /// <summary>
        /// 旋轉
        /// </summary>
        /// <param name="editor"></param>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RotateSelection(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5532), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5544));
            if (p1.Status != Snow.PromptStatus.OK)
                return;
            // v is the reference direction that typed angles are measured against; it starts as
            // the X axis.
            Grand.Vector2d v = Grand.Vector2d.XAxis;
            Snow.RotateEntityJig e = new Snow.RotateEntityJig(p1.Value, v, entitys);
            // This prompt returns either a picked point or a keyword string; the loop below sorts
            // out which.
            Snow.PromptPointResult p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5556), e);

            Grand.Matrax3d m = new Grand.Matrax3d();

            double deg = 0;
            for (; ; )
            {
                // A keyword starting with R or r sets a new reference. Any other keyword breaks
                // out and is treated below as a typed angle.
                if (p2.Status == Snow.PromptStatus.Keyword)
                {
                    if (p2.StringResult.Length > 0 && char.ToUpper(p2.StringResult[0]) == 'R')
                    {
                        Snow.PromptPointResult p3 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5586));
                        if (p3.Status == Snow.PromptStatus.Keyword)
                        {
                            // A typed reference is read in degrees and turned into a direction: 90
                            // becomes π/2 radians.
                            v = new Grand.Vector2d(Snow.Utility.Val(p3.StringResult) / 180 * Math.PI);
                        }
                        else if (p3.Status == Snow.PromptStatus.OK)
                        {
                            Snow.PromptPointResult p4 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5600));
                            if (p4.Status == Snow.PromptStatus.OK)
                            {
                                // With two points, the reference is the normalized direction from
                                // p3 to p4. If p4 is not OK, v stays unchanged and only the
                                // rotation prompt repeats.
                                v = (p4.Value - p3.Value).To2d().Normal();
                            }
                        }
                        else
                            return;
                        // A new jig is built with the updated reference, and continue re-checks
                        // the new answer, so the reference can be set again any number of times.
                        e = new Snow.RotateEntityJig(p1.Value, v, entitys);
                        p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5614), e);
                        continue;
                    }

                }
                else if (p2.Status == Snow.PromptStatus.OK)
                {
                    // A picked point lets the jig produce the rotation matrix directly.
                    m = e.Rotate(p2.Value);
                }
                else
                    return;
                // Reached both after a picked point and after a keyword not starting with R.
                break;
            }

            if (p2.Status == Snow.PromptStatus.Keyword)
            {
                double d = Snow.Utility.Val(p2.StringResult);
                // Typing 0 against the default X-axis reference would rotate nothing, so the
                // command ends. With another reference, 0 still rotates by minus the reference
                // angle.
                if (d == 0 && v == Grand.Vector2d.XAxis)
                    return;
                // The rotation is the typed angle minus the reference angle. With v at 30° from
                // the X axis and XAxis % v not negative, dr is acos(0.866) ≈ 0.524 rad, so typing
                // 90 rotates by 1.571 − 0.524 ≈ 1.047 rad (60°).
                deg = d / 180 * Math.PI;
                double dr = Math.Acos(Grand.Vector2d.XAxis * v);
                if (Grand.Vector2d.XAxis % v < 0)
                    dr = -dr;
                deg -= dr;
                Grand.Matrax3d r = Grand.Matrax3d.CreateRotate(new Grand.Vector3d(0, 0, 1), deg);
                // The Z-axis rotation is placed between the translations by p1 and by -p1, in the
                // same form ScaleSelection uses.
                m = Grand.Matrax3d.CreateTranslated(new Grand.Vector3d(p1.Value.X, p1.Value.Y, p1.Value.Z)) * r;
                m *= Grand.Matrax3d.CreateTranslated(new Grand.Vector3d(-p1.Value.X, -p1.Value.Y, -p1.Value.Z));
            }
            editor.StartRecord();
            foreach (var u in entitys)
            {
                editor.AddRecord(new Snow.RevokeModify(u));
                u.Transform(m);
                u.Created();
            }
            editor.EndRecord();
        }
        /// <summary>
        /// EXPLODE
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ExplodeSelection(Snow.Editor editor)
        {
            Snow.Entity[] entitys = editor.GetLastSelectionSet();
            if (entitys == null)
            {
                Snow.PromptEntitySResult res = editor.SelectEntityS(StringTable.StringLookup.kKFohySiAA(5628), null);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                entitys = res.Value;
            }
            // pieces collects the new entities from every Explode call, and exploded holds the
            // source entities to remove.
            List<Snow.Entity> pieces = new List<Snow.Entity>();
            List<Snow.Entity> exploded = new List<Snow.Entity>();
            foreach (var u in entitys)
            {
                // Explode adds the resulting pieces to the list and returns true when the source
                // entity should be removed.
                if (u.Explode(pieces))
                    exploded.Add(u);
            }
            // If no entity produced pieces or asked to be removed, nothing is recorded.
            if (exploded.Count != 0 || pieces.Count != 0)
            {
                editor.StartRecord();
                // The pieces are added before the sources are removed, and both steps share one
                // record.
                editor.AddEntitys(pieces);
                editor.Remove(exploded);
                editor.EndRecord();

            }
        }
        /// <summary>
        /// MTEXT
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void PlaceTextLoop(Snow.Editor editor)
        {
            // The loop repeats until either the point prompt or the text prompt is not OK. Each
            // placed text gets its own record.
            for (; ; )
            {
                // A fresh AcText is made on each pass and serves as the jig preview. The same
                // object, after its fields are filled in, is the entity that gets added.
                Snow.AcText u = new Snow.AcText(StringTable.StringLookup.kKFohySiAA(5640), new Grand.Point3d(), 200);
                Snow.PlaceEntityJig jig = new Snow.PlaceEntityJig(u);
                Snow.PromptPointResult pr = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5646), jig);
                if (pr.Status != Snow.PromptStatus.OK)
                    return;
                Snow.PromptResult res = editor.InputInPlace(pr.Value, 200);
                if (res.Status != Snow.PromptStatus.OK)
                    return;
                // Text, insertion point and Xscale 0.7 are set only after in-place input succeeds.
                u.Text = res.StringResult;
                u.Point = pr.Value;
                u.Xscale = 0.7;
                editor.StartRecord();
                editor.AddEntity(u, true);
                editor.EndRecord();
            }
        }
        /// <summary>
        /// UCS RTDIREC
        /// </summary>
        /// <param name="editor"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUcsRotation(Snow.Editor editor)
        {
            Snow.PromptPointResult p1 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5660));
            // A typed angle is truncated to an int, so 12.7 becomes 12. It is then wrapped into
            // the range -360 to 360: 725 becomes 365 and then 5, and -400 becomes -40. Finally it
            // is converted to radians.
            if (p1.Status == Snow.PromptStatus.Keyword)
            {
                int z = (int)Grand.Text.Val(p1.StringResult);
                for (; z < -360;)
                    z += 360;
                for (; z > 360;)
                    z -= 360;
                double d = (double)z / 180 * Math.PI;
                editor.SetUcsRotate(d);
            }
            else if (p1.Status == Snow.PromptStatus.OK)
            {
                Snow.PromptPointResult p2 = editor.GetPoint(StringTable.StringLookup.kKFohySiAA(5684), p1.Value);
                if (p2.Status != Snow.PromptStatus.OK)
                    return;
                // With two points, the UCS rotation is set to the negative of the angle from p1 to
                // p2, whereas a typed angle keeps its own sign.
                double d = (p2.Value - p1.Value).To2d().Angle();
                editor.SetUcsRotate(-d);
            }
        }
    }
}
