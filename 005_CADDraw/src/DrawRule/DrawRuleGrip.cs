/*
 * Customizes grip editing for entities that carry this application's extended data, where the
 * second xdata value is an Int16 type code that selects a shape helper. GetGripPoints adds the
 * helper's extra grips alongside the default ones. MoveGripPointsAt lets the helper move those
 * grips, removes them, and passes the remaining standard grips to the default move. Helpers are
 * rebuilt from the entity and its xdata on every call, so no state is kept between calls. For
 * steel-type lines the endpoints are recorded before the move and compared after it to choose
 * between a whole-line shift and a one-end rebuild.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CADDraw.DrawRule
{
    public class DrawRuleGrip : GripOverrule
    {
        /// <summary>
        /// Picks a helper by entity class and type code, and the first matching branch returns.
        /// Anything unmatched, including a matched class with a different type code, falls through
        /// to the default grips at the end.
        /// </summary>
        public override void GetGripPoints(Entity entity, GripDataCollection grips, double curViewUnitSize, int gripSize, Vector3d curViewDir, GetGripPointsFlags bitFlags)
        {
            ResultBuffer resultBuffer = entity.GetXDataForApplication(AutoDraw.AppName);
            // Without this application's xdata the entity keeps only its standard grips.
            if (resultBuffer == null) { base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags); return; }

            // Index 1 of the xdata holds the type code as a boxed Int16. It is unboxed as Int16
            // first and then widened, so a value stored with any other numeric type would throw
            // here.
            int Type = (Int16)resultBuffer.AsArray()[1].Value;
            //直线仅这些类型设置夹点
            if (entity is Line)
            {                
                if (Type == CommandEnum.钢铁 || Type == CommandEnum.图块连接线 || Type == CommandEnum.坡度 || Type == CommandEnum.引线) 
                {
                    // For lines the custom grips are appended before the standard ones, whereas
                    // the block branch below appends them after.
                    new Shape.SteelShape(entity as Line, resultBuffer.AsArray()).GetGripPoints(grips);
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    return;
                }
            }
            //可设置夹点类型的块
            if (entity is BlockReference)
            {
                if (Type == CommandEnum.工况图块)
                {
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    // Standard grips go first and the Q_SPJ grips after them. MoveGripPointsAt
                    // checks the first grip of the moved set to tell a custom grip from a standard
                    // one.
                    new Shape.Q_SPJ(entity as BlockReference, resultBuffer.AsArray()).GetGripPoints(grips);

                    return;
                }
            }
            // The three Polyline tests run one after another, and a polyline whose type code
            // matches none of them reaches the default call at the end.
            if (entity is Polyline polyline)
            {
                if (Type == CommandEnum.剖立面图)
                {
                    new Shape.PolyLineShape(polyline, resultBuffer.AsArray()).GetGripPoints(grips);
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    return;
                }
            }

            if (entity is Polyline polyline1)
            {
                if (Type == CommandEnum.拉钩)
                {
                    new Shape.LaGou(polyline1, resultBuffer.AsArray()).GetGripPoints(grips);
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    return;
                }
            }

            if (entity is Polyline polyline2)
            {
                if (Type == CommandEnum.板平台面图1 || Type == CommandEnum.板平台面图2)
                {
                    new MoBan.MuBanPolyline(polyline2, resultBuffer.AsArray()).GetGripPoints(grips);
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    return;
                }
               
            }
            // Solids only get custom grips for the 三维管廊 type code; any other solid uses the
            // default grips.
            if (entity is Solid3d solid3D)
            {
                if (Type == CommandEnum.三维管廊)
                {
                    new MoBan.MuBanSolid3d(solid3D, resultBuffer.AsArray()).GetGripPoints(grips);
                    base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
                    return;
                }

            }
            base.GetGripPoints(entity, grips, curViewUnitSize, gripSize, curViewDir, bitFlags);
        }
        /// <summary>
        /// Carries out the drag for grips produced by GetGripPoints. EGrip objects owned by a
        /// helper are moved by that helper and then removed from the collection, so only standard
        /// grips reach the default implementation.
        /// </summary>
        public override void MoveGripPointsAt(Entity entity, GripDataCollection grips, Vector3d offset, MoveGripPointsFlags bitFlags)
        {
            // Any exception is reported on the editor command line instead of propagating out of
            // the overrule.
            try
            {
                ResultBuffer resultBuffer = entity.GetXDataForApplication(AutoDraw.AppName);

                // Entities without this application's xdata return here before any grip, standard
                // or custom, is moved.
                if (resultBuffer == null) return;
                int Type = (Int16)resultBuffer.AsArray()[1].Value;
                // These hold the endpoints of a steel-type line before the move. They stay at the
                // origin for every other entity and are only compared again in the steel-line
                // branch after label L.
                Point3d fristPoint = new Point3d();                 //原点
                Point3d pointEnd = new Point3d();
                var id = entity.Id;
                if (id.IsValid)
                {
                    if (entity is Line && (Type == CommandEnum.钢铁 || Type == CommandEnum.图块连接线 || Type == CommandEnum.坡度 || Type == CommandEnum.引线))
                    {                     //钢铁
                        Line line = (Line)entity;
                        // The helper is built from freshly read xdata, so its endpoints reflect
                        // the line as it was before this move.
                        Shape.SteelShape steel = new Shape.SteelShape(line, line.GetXDataForApplication(AutoDraw.AppName).AsArray());
                        fristPoint = steel.FristPoint;
                        pointEnd = steel.EndPoint;
                        steel.MoveGripPointsAt(grips, offset);
                    }
                    else
                    {
                        if (entity is BlockReference && Type == CommandEnum.工况图块)
                        {//工况图块
                            // Work happens only when the first moved grip is a custom EGrip.
                            // Otherwise this branch does nothing and control continues at label L.
                            if (grips.Count > 0 && grips[0] is Shape.EGrip)
                            {
                                BlockReference blockReference = entity as BlockReference;
                                Shape.Q_SPJ spj = new Shape.Q_SPJ(blockReference, resultBuffer.AsArray());

                                // The block definition's contents are edited, so the document is
                                // locked and a transaction is opened. The using blocks dispose
                                // both even if an exception occurs, and changes persist only
                                // through the Commit below.
                                using (DocumentLock documentLock = CADDraw.Tool.Tools.WorkingDocument.LockDocument())
                                {
                                    using (Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction())
                                    {
                                        CADDraw.Shape.EGrip eGrip = grips[0] as CADDraw.Shape.EGrip;

                                        BlockTable blockTable = CADDraw.Tool.BlockTools.WorkingBlockTable(transaction);
                                        BlockTableRecord blockTR = transaction.GetObject(blockTable[blockReference.Name], OpenMode.ForRead) as BlockTableRecord;
                                        Point3d blockTabP = eGrip.GripPoint;
                                        var blockTR1 = blockReference.Position;
                                       
                                        // Shifts the grip point by the block's insertion position
                                        // only, giving a point in the block definition's
                                        // coordinates. For example, a grip at (1200, 300) on a
                                        // block at (1000, 0) becomes (200, 300).
                                        Point3d gripP = blockTabP.Add(-blockTR1.GetAsVector());
                                        foreach (ObjectId objectID in blockTR)
                                        {
                                            Entity entity1 = transaction.GetObject(objectID, OpenMode.ForRead) as Entity;
                                            
                                            if (entity1 is Line)
                                            {
                                                var line = entity1 as Line;
                                                
                                                // Selects block lines whose distance result from
                                                // GetFootAndDistance is under 500 units. Among
                                                // these, only lines whose xdata tag at index 18
                                                // equals the grip's Tag2 are moved by their own
                                                // SteelShape helper.
                                                if (CADDraw.Tool.Tools.GetFootAndDistance(gripP, line.StartPoint, line.EndPoint, 701).Item2 < 500)//在线平面范围内
                                                {
                                                    string tag2 = (string)line.GetXDataForApplication(AutoDraw.AppName).AsArray()[18].Value;

                                                    if (eGrip.Tag2 == tag2)
                                                    {
                                                        ResultBuffer resultBuffer1 = line.GetXDataForApplication(AutoDraw.AppName);
                                                        new Shape.SteelShape(line, resultBuffer1.AsArray()).MoveGripPointsAt(grips, offset);
                                                    }

                                                }


                                            }
                                            else if (entity1 is DBText && eGrip.Tag == CADDraw.Tool.Tool.GetPrefix(CommandEnum.工况图块_标高))
                                            {
                                                // AttributeDefinition derives from DBText, so
                                                // without this check attribute definitions would be
                                                // moved along with plain text.
                                                if (entity1 is AttributeDefinition) continue;

                                                DBText dBText = entity1 as DBText;
                                                if (!dBText.IsWriteEnabled) dBText.UpgradeOpen();
                                                dBText.Position = dBText.Position.Add(offset);//移动文字位置
                                                // The alignment point is shifted only when it is not
                                                // at the origin, so text whose alignment point sits
                                                // at the origin keeps it there.
                                                if (dBText.AlignmentPoint != Point3d.Origin)
                                                    dBText.AlignmentPoint = dBText.AlignmentPoint.Add(offset);
                                                spj.TextPoint = spj.TextPoint.Add(offset);

                                            }

                                        }
                                        // Each of the three edge branches below moves at most one
                                        // line. It moves the first line that lies within tolerance
                                        // 10 of the grip point and carries the grip's Tag2, and
                                        // then the loop breaks.
                                        if (eGrip.Tag == CADDraw.Tool.Tool.GetPrefix(CommandEnum.工况图块_左))
                                        {//左移左边框
                                            foreach (ObjectId objectID in blockTR)
                                            {
                                                Entity entity1 = transaction.GetObject(objectID, OpenMode.ForRead) as Entity;
                                                if (entity1 is Line)
                                                {
                                                    var line = entity1 as Line;
                                                    if (CADDraw.Tool.Tools.IsPointOnLine(gripP, line.StartPoint, line.EndPoint, 10))
                                                    {
                                                        Vector3d poi = line.EndPoint - line.StartPoint;//边框线的方向
                                                        Vector3d vector3D = poi.GetNormal();//平移方向
                                                        // fh is the offset projected onto the line direction
                                                        // in the XY plane. For a line from (0,0) to (100,0)
                                                        // and an offset of (5,3), the direction is (1,0) and
                                                        // fh is 5, so the start point moves to (5,0) and the
                                                        // line keeps its direction.
                                                        double fh = vector3D.X * offset.X + vector3D.Y * offset.Y;
                                                        if ((string)line.GetXDataForApplication(AutoDraw.AppName).AsArray()[18].Value == eGrip.Tag2)
                                                        {
                                                            if (!line.IsWriteEnabled) line.UpgradeOpen();
                                                            line.StartPoint = line.StartPoint.Add(fh * vector3D);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (eGrip.Tag == CADDraw.Tool.Tool.GetPrefix(CommandEnum.工况图块_右))
                                        {
                                            foreach (ObjectId objectID in blockTR)
                                            {
                                                Entity entity1 = transaction.GetObject(objectID, OpenMode.ForRead) as Entity;
                                                if (entity1 is Line)
                                                {
                                                    var line = entity1 as Line;
                                                    if (CADDraw.Tool.Tools.IsPointOnLine(gripP, line.StartPoint, line.EndPoint, 10))
                                                    {
                                                        Vector3d poi = line.EndPoint - line.StartPoint;//边框线的方向
                                                        Vector3d vector3D = poi.GetNormal();//平移方向
                                                        // This uses the same projection as the left edge but
                                                        // applies it to the end point. With offset (5,3) on
                                                        // that same line, the end moves from (100,0) to
                                                        // (105,0).
                                                        double fh = vector3D.X * offset.X + vector3D.Y * offset.Y;
                                                        if ((string)line.GetXDataForApplication(AutoDraw.AppName).AsArray()[18].Value == eGrip.Tag2)
                                                        {
                                                            if (!line.IsWriteEnabled) line.UpgradeOpen();
                                                            line.EndPoint = line.EndPoint.Add(fh * vector3D);
                                                            break;
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        else if (eGrip.Tag == CADDraw.Tool.Tool.GetPrefix(CommandEnum.工况图块_下))
                                        {
                                            foreach (ObjectId objectID in blockTR)
                                            {
                                                Entity entity1 = transaction.GetObject(objectID, OpenMode.ForRead) as Entity;
                                                if (entity1 is Line)
                                                {
                                                    var line = entity1 as Line;
                                                    if (CADDraw.Tool.Tools.IsPointOnLine(gripP, line.StartPoint, line.EndPoint, 10))
                                                    {
                                                       
                                                        Vector3d poi = line.EndPoint - line.StartPoint;//边框线的方向
                                                        Vector3d vector3D = poi.GetNormal();//平移方向
                                                        // Rotating the direction by 90 degrees about Z gives
                                                        // the perpendicular. A direction of (1,0) becomes
                                                        // (0,1), an offset of (5,3) gives fh 3, and both
                                                        // endpoints move by (0,3), so the edge shifts
                                                        // parallel to itself.
                                                        Vector3d vector3D2= vector3D.RotateBy(Math.PI / 2,Vector3d.ZAxis);//y方向
                                                        double fh = vector3D2.X * offset.X + vector3D2.Y * offset.Y;
                                                        if ((string)line.GetXDataForApplication(AutoDraw.AppName).AsArray()[18].Value == eGrip.Tag2)
                                                        {
                                                            if (!line.IsWriteEnabled) line.UpgradeOpen();
                                                            line.StartPoint = line.StartPoint.Add(fh * vector3D2);
                                                            line.EndPoint = line.EndPoint.Add(fh * vector3D2);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // DrawAxis runs in the same transaction after all edge and
                                        // text changes, just before they are committed.
                                        spj.DrawAxis(transaction);//绘制轴线
                                        transaction.Commit();
                                    }
                                }
                            }
                        }
                        else
                        {//拉钩平台抽梯
                            // Each recognized helper moves its own grips and then jumps to label
                            // L, skipping the remaining type tests.
                            if (entity is Polyline polyline)
                            {
                                if (Type == CommandEnum.拉钩)
                                {
                                    new Shape.LaGou(polyline, polyline.GetXDataForApplication(AutoDraw.AppName).AsArray()).MoveGripPointsAt(grips, offset);
                                    goto L;
                                }
                            }
                            if (Type == CommandEnum.剖立面图)
                            {//剖立面图
                                if (entity is Polyline polyline1)
                                {
                                    new Shape.PolyLineShape(polyline1, polyline1.GetXDataForApplication(AutoDraw.AppName).AsArray()).MoveGripPointsAt(grips, offset);
                                    goto L;
                                }
                            }
                            if (Type == CommandEnum.板平台面图1|| Type== CommandEnum.板平台面图2)
                            {//板平台面图
                                if (entity is Polyline polyline1)
                                {
                                    new MoBan.MuBanPolyline(polyline1, polyline1.GetXDataForApplication(AutoDraw.AppName).AsArray()).MoveGripPointsAt(grips, offset);
                                    goto L;
                                }
                            }
                            if (entity is Solid3d solid3D && Type == CommandEnum.三维管廊)
                            {
                                new MoBan.MuBanSolid3d(solid3D, solid3D.GetXDataForApplication(AutoDraw.AppName).AsArray()).MoveGripPointsAt(grips,offset);
                                goto L;
                            }
                            if (entity is Line)
                            {
                                // Lines with type code 5 get the default move here. The check
                                // after label L keeps that move from running a second time.
                                if (Type == 5)
                                {
                                    base.MoveGripPointsAt(entity, grips, offset, bitFlags);
                                }
                            }
                        }
                    }
                }
            // Iterating from the end lets grips be removed without shifting the indices not yet
            // visited. After this loop only non-EGrip grips remain.
            L:
                for (int i = grips.Count - 1; i >= 0; i--)
                {
                    if (grips[i] is Shape.EGrip)
                        grips.Remove(grips[i]);
                }
                // The default move handles only the standard grips left over. It is skipped when
                // the collection is empty or the type code is 5.
                if (grips.Count > 0)
                    if (Type != 5)
                        base.MoveGripPointsAt(entity, grips, offset, bitFlags);
                // The entity is read again after all moves, so the endpoint comparison below sees
                // the updated geometry.
                id = entity.Id;
                if (id.IsValid)
                {
                    if (entity is Line)
                    {
                        if (Type == CommandEnum.钢铁 || Type == CommandEnum.图块连接线 || Type == CommandEnum.坡度 || Type == CommandEnum.引线)
                        {
                            Line line = (Line)entity;
                            Shape.SteelShape steel = new Shape.SteelShape(line, line.GetXDataForApplication(AutoDraw.AppName).AsArray());
                            steel.QZ = 10;
                            // Moves of more than 10 units at both ends count as a whole-line move
                            // and go to MoveWhole. A move at exactly one end, for example a start
                            // point displaced by 50 while the end stays put, instead calls
                            // Jietou.ComputeJt and then GetLine inside a new transaction.
                            if (fristPoint.DistanceTo(steel.FristPoint) > 10 && pointEnd.DistanceTo(steel.EndPoint) > 10)//整根线移动
                                steel.MoveWhole(grips, offset);
                            else if (fristPoint.DistanceTo(steel.FristPoint) > 10 || pointEnd.DistanceTo(steel.EndPoint) > 10)
                            {
                                Shape.Jietou.ComputeJt(steel, true, true);
                                using (Transaction transaction = CADDraw.Tool.Tools.WorkingTransaction())
                                {
                                    steel.GetLine(true, false);
                                    transaction.Commit();
                                }
                            }
                        }

                    }
                }


            }
            catch (Exception e)
            {

                CADDraw.Tool.Tools.WorkingEditor.WriteMessage(e.Message);
            }

        }
    }
}
