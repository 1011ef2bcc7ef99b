/*
 * Captures the values of object properties and fields by reflection and writes them back later. A
 * RecordAct holds an object, a member and that member's value at capture time. Restoring a
 * RecordAct returns a new act holding the value it replaced, so each restore yields its own
 * inverse. RecordStep groups acts that are restored together. Record keeps two sides of steps, and
 * UnDo and ReDo each add the result of restoring one side to the other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PillarProject
{
    class RecordAct
    {
        internal object Obj;
        internal MemberInfo Property;
        internal object Value;

        internal RecordAct(object obj, MemberInfo p)
        {
            Obj = obj;
            Property = p;
            Value = Get(obj, p);
        }
        internal RecordAct(object obj, string name)
        {
            // The name is a property or field of any visibility; a dotted name ("mJieTou.mType")
            // records the last member on the object that the leading members lead to.
            string[] path = name.Split('.');
            // Each leading member is read to reach the next object, so a null value along the path
            // makes obj.GetType() throw.
            for (int i = 0; i < path.Length - 1; i++) obj = Get(obj, Find(obj.GetType(), path[i]));
            Obj = obj;
            Property = Find(obj.GetType(), path[path.Length - 1]);
            Value = Get(obj, Property);
        }

        static MemberInfo Find(Type t, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Walks up the base types so members declared on an ancestor are also found. At each
            // level a property wins over a field of the same name, and a name found nowhere throws
            // MissingMemberException.
            for (; t != null; t = t.BaseType)
            {
                MemberInfo m = (MemberInfo)t.GetProperty(name, all) ?? t.GetField(name, all);
                if (m != null) return m;
            }
            throw new MissingMemberException(name);
        }

        static object Get(object obj, MemberInfo m)
        {
            PropertyInfo p = m as PropertyInfo;
            return p != null ? p.GetValue(obj, null) : ((FieldInfo)m).GetValue(obj);
        }

        internal RecordAct Record()
        {
            // The current value is captured before the stored one is written back, so the returned
            // act undoes this restore: with 5 stored and 8 now, the member becomes 5 and the act
            // holds 8.
            RecordAct Act = new RecordAct(Obj, Property);
            PropertyInfo p = Property as PropertyInfo;
            if (p != null) p.SetValue(Obj, Value, null);
            else ((FieldInfo)Property).SetValue(Obj, Value);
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
            // Acts are restored in list order, so if two acts hold the same member, the later
            // act's value is the one that stays.
            for (int i = 0; i < Count; i++) Step.Add(this[i].Record());
            return Step;
        }
    }

    class Record
    {
        RecordSteps Left;
        RecordSteps Right;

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
            // With no steps on this side there is nothing to restore, and both sides stay
            // unchanged.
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
