/*
 * Exposes the X and Y rebar values of the first entry in datas as string properties, labelled and
 * grouped through DisplayName and Category for property-grid style editing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection.Emit;

namespace JiChu
{
    public class TestEntityNew_One : TestEntityNew
    {

        [DisplayName("X向钢筋")]
        [Category("基坑")]
        public string XJin
        {
            get { return datas[0].mXJin.ToString(); }
            // Only datas[0] is read or written; the string is explicitly converted to
            // Grand.JB_2ZJ_JJ, and the getter shows that value's ToString form.
            set { datas[0].mXJin = (Grand.JB_2ZJ_JJ)value; }
        }

        [DisplayName("Y向钢筋")]
        [Category("基坑")]
        public string YJin
        {
            get { return datas[0].mYJin.ToString(); }
            set { datas[0].mYJin = (Grand.JB_2ZJ_JJ)value; }
        }



        public TestEntityNew_One() : base()
        {
        }




        public TestEntityNew_One(IList<SolidData> sds) : base(sds)
        {
        }

    }
}
