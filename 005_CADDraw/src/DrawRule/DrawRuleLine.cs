/*
 * Replaces the display of lines that carry this application's xdata with drawing done by a shape
 * helper chosen from the type code at xdata index 1. All other lines draw normally.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using System;

namespace CADDraw.DrawRule
{
    public class DrawRuleLine : DrawableOverrule
    {
        public override bool WorldDraw(Drawable drawable, WorldDraw wd)
        {
            var line = drawable as Line;
            TypedValue[] typedValue = line.GetXDataForApplication(AutoDraw.AppName)?.AsArray();
            // Lines without xdata return false, which skips the default world drawing and tells
            // AutoCAD to continue with viewport drawing.
            if (typedValue == null)
            {
                return false;
            }
            int Type = (Int16)typedValue[1].Value;
            // 工况图块 lines are also drawn by SteelShape, even though the grip overrule gives custom
            // grips for that code only to block references.
            if (Type == CommandEnum.钢铁 || Type == CommandEnum.工况图块 || Type == CommandEnum.图块连接线 || Type == CommandEnum.坡度 || Type == CommandEnum.引线) 
            {
                return new Shape.SteelShape(line, typedValue).WorldDraw(wd);
            }
            else if (Type == CommandEnum.钢梯栏杆) 
            {
                return new Shape.Q_LiJin(line, typedValue).WorldDraw(wd);
            }
            else if (Type == CommandEnum.钢梯梁) 
            {
                // 钢梯梁 lines get plain default drawing, the same result as the final else branch.
                return base.WorldDraw(drawable, wd);
            }
            else if (Type == CommandEnum.钢梯踏步)
            {
                return new Shape.GuJin(line, typedValue).WorldDraw(wd);
            }
            else
                return base.WorldDraw(drawable, wd);
        }
    }
}
