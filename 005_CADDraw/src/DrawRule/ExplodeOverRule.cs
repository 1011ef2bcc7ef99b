/*
 * Replaces explosion for lines, polylines and texts that carry this plug-in's xdata code, handing
 * each to a shape class that writes its displayed pieces into entitySet.
 */
using Autodesk.AutoCAD.DatabaseServices;
using CADDraw.Shape;

namespace CADDraw.DrawRule
{
    /// <summary>
    /// Explode of the tagged lines, polylines and texts: they break into what their display shows
    /// (bar lines, bends, joints, labels, frames) instead of their bare geometry. Other kinds
    /// explode as AutoCAD does.
    /// </summary>
    public class ExplodeOverRule : TransformOverrule
    {
        public override void Explode(Entity entity, DBObjectCollection entitySet)
        {
            // xd is null when the entity has no xdata for this application. An xdata chain starts
            // with the application name, so the code sits at index 1.
            TypedValue[] xd = entity.GetXDataForApplication(AutoDraw.AppName)?.AsArray();
            // A missing or non-short code becomes -1, which matches no branch and leads to the
            // default explode.
            int code = xd != null && xd.Length > 1 && xd[1].Value is short s ? s : -1;
            if (entity is Line line)
            {
                // These four codes share one shape class. Each handled case returns, so the
                // default explode does not also add the bare geometry.
                if (code == CommandEnum.钢铁 || code == CommandEnum.图块连接线 || code == CommandEnum.坡度 || code == CommandEnum.引线)
                {
                    new SteelShape(line, xd).GetLine(entitySet);
                    return;
                }
                if (code == CommandEnum.钢梯栏杆)
                {
                    new Q_LiJin(line, xd).GLJin(entitySet);
                    return;
                }
                if (code == CommandEnum.钢梯踏步)
                {
                    new GuJin(line, xd).DrawAutoCAD(entitySet);
                    return;
                }
            }
            else if (entity is Polyline pl)
            {
                if (code == CommandEnum.剖立面图)
                {
                    new PolyLineShape(pl, xd).CreateEnt(entitySet);
                    return;
                }
                if (code == CommandEnum.拉钩)
                {
                    new LaGou(pl, xd).Lg(entitySet);
                    return;
                }
            }
            else if (entity is DBText text && (code == 15 || code == 16))
            {
                DrawRuleText.DrawText(text, null, entitySet);
                return;
            }
            // Reached by other entity types and by tagged kinds whose code matches none of the
            // cases above.
            base.Explode(entity, entitySet);
        }
    }
}
