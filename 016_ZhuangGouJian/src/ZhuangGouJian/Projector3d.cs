/*
 * Shows entities in a 3D view, with a bottom toolbar of six buttons, each passing a fixed code
 * from 5 to 10 to View. LoadEntities replaces the drawn content with translated copies of the
 * given entities, each wrapped in ProLineEntity3D. It then fits the view to the new content and
 * applies the same view as the Top button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grand;
using Snow;

#pragma warning disable CA1806

namespace ZhuangGouJian;

public class Projector3d : Form
{
    private System.ComponentModel.IContainer components;

    private SnowDraw3D snowDraw1;

    private ToolStrip toolStrip2;

    private ToolStripButton toolStripButton1;

    private ToolStripButton toolStripButton2;

    private ToolStripButton toolStripButton3;

    private ToolStripButton toolStripButton4;

    private ToolStripButton toolStripButton5;

    private ToolStripButton toolStripButton6;

    public Projector3d()
    {
        components = null;
        InitializeComponent();
        // This must follow InitializeComponent, which sets IsSpeedUp to false.
        snowDraw1.IsSpeedUp = true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        snowDraw1 = new SnowDraw3D();
        toolStrip2 = new ToolStrip();
        toolStripButton1 = new ToolStripButton();
        toolStripButton2 = new ToolStripButton();
        toolStripButton3 = new ToolStripButton();
        toolStripButton4 = new ToolStripButton();
        toolStripButton5 = new ToolStripButton();
        toolStripButton6 = new ToolStripButton();
        toolStrip2.SuspendLayout();
        SuspendLayout();
        snowDraw1.Dock = DockStyle.Fill;
        snowDraw1.IsSpeedUp = false;
        snowDraw1.Location = new Point(0, 0);
        snowDraw1.Name = "snowDraw1";
        snowDraw1.Size = new Size(800, 450);
        snowDraw1.TabIndex = 6;
        toolStrip2.AutoSize = false;
        toolStrip2.Dock = DockStyle.Bottom;
        toolStrip2.Items.AddRange(new ToolStripItem[6] { toolStripButton1, toolStripButton2, toolStripButton3, toolStripButton4, toolStripButton5, toolStripButton6 });
        toolStrip2.LayoutStyle = ToolStripLayoutStyle.Flow;
        toolStrip2.Location = new Point(0, 403);
        toolStrip2.Name = "toolStrip2";
        toolStrip2.Size = new Size(800, 47);
        toolStrip2.Stretch = true;
        toolStrip2.TabIndex = 7;
        toolStrip2.Text = "toolStrip2";
        toolStripButton1.ImageTransparentColor = Color.Magenta;
        toolStripButton1.Name = "toolStripButton1";
        toolStripButton1.Size = new Size(36, 21);
        toolStripButton1.Text = "Top";
        toolStripButton1.Click += button1_Click;
        toolStripButton2.ImageTransparentColor = Color.Magenta;
        toolStripButton2.Name = "toolStripButton2";
        toolStripButton2.Size = new Size(36, 21);
        toolStripButton2.Text = "Bottom";
        toolStripButton2.Click += button2_Click;
        toolStripButton3.ImageTransparentColor = Color.Magenta;
        toolStripButton3.Name = "toolStripButton3";
        toolStripButton3.Size = new Size(36, 21);
        toolStripButton3.Text = "Front";
        toolStripButton3.Click += button3_Click;
        toolStripButton4.ImageTransparentColor = Color.Magenta;
        toolStripButton4.Name = "toolStripButton4";
        toolStripButton4.Size = new Size(36, 21);
        toolStripButton4.Text = "Rear";
        toolStripButton4.Click += button4_Click;
        toolStripButton5.ImageTransparentColor = Color.Magenta;
        toolStripButton5.Name = "toolStripButton5";
        toolStripButton5.Size = new Size(36, 21);
        toolStripButton5.Text = "Left";
        toolStripButton5.Click += button5_Click;
        toolStripButton6.ImageTransparentColor = Color.Magenta;
        toolStripButton6.Name = "toolStripButton6";
        toolStripButton6.Size = new Size(36, 21);
        toolStripButton6.Text = "Right";
        toolStripButton6.Click += button6_Click;
        AutoScaleDimensions = new SizeF(6f, 12f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(800, 450);
        base.Controls.Add(toolStrip2);
        base.Controls.Add(snowDraw1);
        base.Name = "Pro3D";
        base.Text = "Pro3D";
        toolStrip2.ResumeLayout(false);
        toolStrip2.PerformLayout();
        ResumeLayout(false);
    }

    private void button1_Click(object sender, EventArgs e)
    {
        snowDraw1.View(5);
    }

    private void button2_Click(object sender, EventArgs e)
    {
        snowDraw1.View(6);
    }

    private void button3_Click(object sender, EventArgs e)
    {
        snowDraw1.View(7);
    }

    private void button4_Click(object sender, EventArgs e)
    {
        snowDraw1.View(8);
    }

    private void button5_Click(object sender, EventArgs e)
    {
        snowDraw1.View(9);
    }

    private void button6_Click(object sender, EventArgs e)
    {
        snowDraw1.View(10);
    }

    internal void LoadEntities(Entity[] entities)
    {
        // Removes every non-null entity before the new set is added.
        snowDraw1.RemoveAll((Entity F) => F != null);
        Bound2d listBoundingBox = Entity.GetListBoundingBox(entities);
        // Translates so the bounding box's start lands on the origin; a start of (100, 50) gives a
        // shift of (-100, -50, 0).
        Vector3d v = new Vector3d(0.0 - listBoundingBox.Start.X, 0.0 - listBoundingBox.Start.Y, 0.0);
        Matrax3d t = Matrax3d.CreateTranslated(v);
        List<Entity> list = new List<Entity>();
        foreach (Entity item in entities)
        {
            // Transforms copies, so the caller's entities keep their coordinates.
            Entity obj = item.Copy();
            obj.Transform(t);
            list.Add(new ProLineEntity3D(obj));
        }

        snowDraw1.AddEntityS(list);
        snowDraw1.AutoAdapt();
        snowDraw1.ShowAll();
        // Opens with the same view code as the Top button.
        snowDraw1.View(5);
    }
}
