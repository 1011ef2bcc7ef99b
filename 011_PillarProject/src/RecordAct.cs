using System;
using System.Collections.Generic;
using System.Reflection;

namespace PillarProject
{
    class RecordAct
    {
        internal object Obj;
        internal PropertyInfo Property;
        internal object Value;

        internal RecordAct(object obj, PropertyInfo p)
        {
            Obj = obj;
            Property = p;
            Value = Property.GetValue(obj, null);
        }
        internal RecordAct(object obj, string name)
        {
            Obj = obj;
            Type t = obj.GetType();
            // GetProperty returns null when no public property has this name, and the next line
            // then throws.
            Property = t.GetProperty(name);
            Value = Property.GetValue(obj, null);
        }

        internal RecordAct Record()
        {
            // Capture the current value before overwriting it, so the returned act can put this
            // restore back again.
            RecordAct Act = new RecordAct(Obj, Property);
            Property.SetValue(Obj, Value, null);
            return Act;
        }
    }

    class RecordStep : List<RecordAct>
    {
        internal RecordStep() { }
        internal RecordStep(object obj, string name)
        {
            Add(obj, name);
        }

        internal void Add(object obj, string name)
        {
            RecordAct Act = new RecordAct(obj, name);
            base.Add(Act);
        }
        internal RecordStep Record()
        {
            RecordStep Step = new RecordStep();
            // Acts restore in list order, so if two acts target the same property, the later value
            // is the one left in place.
            for (int i = 0; i < Count; i++) Step.Add(this[i].Record());
            return Step;
        }
    }

    class Record
    {
        RecordSteps Left;
        RecordSteps Right;

        /// <summary>
        /// Pending edits are reported while Left holds any step; Clear resets this.
        /// </summary>
        internal bool IsEdit { get { return (Left.Count > 0); } }

        internal void Clear()
        {
            Left.Clear();
            Right.Clear();
        }
        internal void Add(RecordStep step)
        {
            Left.Add(step);
        }
        internal void UnDo()
        {
            // With an empty history this does nothing.
            if (Left.Count == 0) return;
            Right.Add(Left.Record());
        }
        internal void ReDo()
        {
            if (Right.Count == 0) return;
            Left.Add(Right.Record());
        }

        public Record()
        {
            Left = new RecordSteps();
            Right = new RecordSteps();
        }
    }
}
