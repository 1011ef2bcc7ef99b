/*
 * Holds three text layers, Inside, Middle and Outside, as one property-grid value and converts
 * between that value and comma-separated text. Text typed in the grid reaches ConvertFrom. It
 * copies the object currently shown, read through the context's Value property, then replaces
 * layers according to how many comma pieces were typed; any exception returns the shown object
 * unchanged. ToString writes the layers back as one, two or three pieces, collapsing layers that
 * equal Inside. GetProperties and CreateInstance let the grid expand the value into its three
 * child properties and rebuild a new object when one child is edited.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CADDraw.Attributes
{
    /// <summary>
    /// Binds the nested converter to this type, so a property grid parses typed text through
    /// ConvertFrom and shows the expandable child layers.
    /// </summary>
    [TypeConverter(typeof(EQiangMenu_SPJ.EQiangMenu_SPJ_Converter))]
    public class EQiangMenu_SPJ
    {
        /// <summary>
        /// Backing fields for the three layers; the setters store any string unchecked, including
        /// null or empty.
        /// </summary>
        private string _inside;

        private string _middle;

        private string _outside;

        /// <summary>
        /// EQiangMenu_SPJ类型转换器
        /// </summary>
        public class EQiangMenu_SPJ_Converter : TypeConverter
        {
            // 类型转换器
            /// <summary>
            /// 返回是否可以完成从string类型到目的类型的转换
            /// 确定当前转换器是否可以将指定类型转换为支持的类型
            /// </summary>
            /// <param name="context">服务提供程序</param>
            /// <param name="sourceType">操作数所属的类型</param>
            /// <returns>操作数可否转换为该类型</returns>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                // Accepting string is what routes text typed into the grid cell to ConvertFrom;
                // other source types fall back to the base rules.
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }

            /// <summary>
            /// 返回是否可以将EQiangMenu类型的对象转换为目的类型
            /// </summary>
            /// <param name="context">提供格式上下文的ITypeDescriptorContext</param>
            /// <param name="destinationType">要转换到的Type</param>
            /// <returns>布尔型</returns>
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                // Adds InstanceDescriptor as a target on top of the base targets, which include
                // string.
                if (destinationType == typeof(InstanceDescriptor))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            /// <summary>
            /// 把"A,B"型字符串转换成EQiangMenu对象
            /// </summary>
            /// <param name="context">提供格式上下文的ITypeDescriptorContext，可用于从基础对象获取其他信息</param>
            /// <param name="culture">用于表示当前区域性的对象</param>
            /// <param name="value">要转换的Object</param>
            /// <returns>object</returns>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Reads the value currently shown through reflection on the context's runtime
                // type, so the context must be non-null and expose a Value property holding an
                // EQiangMenu_SPJ; this read sits outside the try, so a failure here reaches the
                // caller.
                EQiangMenu_SPJ eqm = (EQiangMenu_SPJ)context.GetType().GetProperty("Value").GetValue(context);
                EQiangMenu_SPJ obj = new EQiangMenu_SPJ();
                // Full-width commas become ASCII commas before the split, so "HPB300，HRB400"
                // yields two pieces; full-width semicolons become ASCII semicolons but stay inside
                // their piece, since only commas split. Split never returns an empty array.
                string[] arrValue = ((string)value).Replace("，", ",").Replace("；", ";").Split(new char[] { ',' });
                try
                {
                    // Starting from a copy of the shown layers lets each branch overwrite only the
                    // layers it recognises; with four or more pieces no branch runs and the copy
                    // comes back unchanged.
                    obj.Inside = eqm.Inside;
                    obj.Middle = eqm.Middle;
                    obj.Outside = eqm.Outside;
                    if (arrValue.Length == 1)
                    {
                        // Only all-lowercase letters are upper-cased, so "hrb" becomes "HRB" while
                        // "hrb400" stays lowercase and fails the next test.
                        if (Regex.IsMatch(arrValue[0], @"^[a-z]+$"))
                        {
                            arrValue[0] = arrValue[0].ToUpper();
                        }
                        // A piece of letters with optional trailing digits is taken as it is.
                        // Anything else goes through the Bases.PartSpec string conversion, and any
                        // exception it throws is caught below.
                        if (Regex.IsMatch(arrValue[0], @"^[A-Z]+[0-9]*$"))
                        {
                            // One piece fills all three layers: "HRB400" gives Inside, Middle and
                            // Outside all HRB400, and ToString then prints just "HRB400".
                            obj.Inside = arrValue[0];
                            obj.Outside = arrValue[0];
                            obj.Middle = arrValue[0];
                        }
                        else
                        {
                            Bases.PartSpec JB_2ZJ = (Bases.PartSpec)arrValue[0];
                            obj.Inside = JB_2ZJ.ToString();
                            obj.Outside = JB_2ZJ.ToString();
                            obj.Middle = JB_2ZJ.ToString();
                        }
                    }
                    else if (arrValue.Length == 2)
                    {
                        if (Regex.IsMatch(arrValue[0], @"^[a-z]+$"))
                        {
                            arrValue[0] = arrValue[0].ToUpper();
                        }
                        if (Regex.IsMatch(arrValue[1], @"^[a-z]+$"))
                        {
                            arrValue[1] = arrValue[1].ToUpper();
                        }
                        // Pieces that are not letters with optional trailing digits leave their layer at the copied value.
                        if (Regex.IsMatch(arrValue[0], @"^[A-Z]+[0-9]*$"))
                        {
                            // Two pieces: the first sets Inside and Middle, the second Outside.
                            // "HPB300,HRB400" gives HPB300/HPB300/HRB400, which ToString writes
                            // back as "HPB300,HRB400".
                            obj.Inside = arrValue[0];
                            obj.Middle = arrValue[0];
                        }
                        if (Regex.IsMatch(arrValue[1], @"^[A-Z]+[0-9]*$"))
                        {
                            obj.Outside = arrValue[1];
                        }
                    }
                    else if (arrValue.Length == 3)
                    {
                        if (Regex.IsMatch(arrValue[0], @"^[a-z]+$"))
                        {
                            arrValue[0] = arrValue[0].ToUpper();
                        }
                        if (Regex.IsMatch(arrValue[1], @"^[a-z]+$"))
                        {
                            arrValue[1] = arrValue[1].ToUpper();
                        }
                        if (Regex.IsMatch(arrValue[2], @"^[a-z]+$"))
                        {
                            arrValue[2] = arrValue[2].ToUpper();
                        }
                        // Three pieces map one to one onto Inside, Middle and Outside, each
                        // checked on its own, so "HPB300,x1,HRB400" keeps the copied Middle.
                        if (Regex.IsMatch(arrValue[0], @"^[A-Z]+[0-9]*$"))
                        {
                            obj.Inside = arrValue[0];
                        }
                        if (Regex.IsMatch(arrValue[1], @"^[A-Z]+[0-9]*$"))
                        {
                            obj.Middle = arrValue[1];
                        }
                        if (Regex.IsMatch(arrValue[2], @"^[A-Z]+[0-9]*$"))
                        {
                            obj.Outside = arrValue[2];
                        }
                    }
                    // Returns the new object rather than changing the shown one.
                    return obj;
                }
                catch
                {
                }
                // Any exception in the try, such as one from the part-spec conversion, ends here
                // and returns the shown value read again from the context.
                return (EQiangMenu_SPJ)context.GetType().GetProperty("Value").GetValue(context);
            }

            /// <summary>
            /// 把EQiangMenu对象转换成字符串
            /// 转换指定的值对象到指定的类型
            /// </summary>
            /// <param name="context">提供格式上下文的ITypeDescriptorContext，可用于从基础对象获取其他信息</param>
            /// <param name="culture">用于表示当前区域性的对象</param>
            /// <param name="value">要转换的Object</param>
            /// <param name="destinationType">要转换到的Type</param>
            /// <returns>object</returns>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == null)
                {
                    throw new ArgumentNullException("destinationType");
                }
                // Only EQiangMenu_SPJ values are handled here; converting to string gives the
                // ToString form, and other values or targets fall back to the base converter.
                if (value is EQiangMenu_SPJ)
                {
                    if (destinationType == typeof(string))
                    {
                        return ((EQiangMenu_SPJ)value).ToString();
                    }
                    if (destinationType == typeof(InstanceDescriptor))
                    {
                        return new EQiangMenu_SPJ();
                    }
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }

            /// <summary>
            /// 返回该类型转换器是否应调用CreateInstance方法
            /// </summary>
            /// <param name="context">ITypeDescriptorContext，提供格式上下文</param>
            /// <returns>bool型，表明是否应调用CreateInstance方法来创建该对象</returns>
            public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
            {
                // Returning true tells the grid to rebuild the value through CreateInstance after
                // a child layer is edited.
                return true;
            }

            // Creates an EQiang instance given a set of property values for the object.
            /// <summary>
            /// 返回创建一个EQiangMenu对象的实例
            /// </summary>
            /// <param name="context">ITypeDescriptorContext，提供成员属性</param>
            /// <param name="propertyValues">新对象的属性</param>
            /// <returns></returns>
            public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
            {
                if (propertyValues != null)
                {
                    _ = (EQiangMenu_SPJ)context.GetType().GetProperty("Value").GetValue(context);
                    EQiangMenu_SPJ qiang = new EQiangMenu_SPJ();
                    // Every public property of the new object is set from the dictionary by name,
                    // so its entries for Inside, Middle and Outside must be strings or null; a
                    // value of another type makes SetValue throw.
                    System.Reflection.PropertyInfo[] arr = qiang.GetType().GetProperties();
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr[i].SetValue(qiang, propertyValues[arr[i].Name]);
                    }
                    return qiang as object;
                }
                return base.CreateInstance(context, propertyValues);
            }

            /// <summary>
            /// 返回是否使用GetProperties为该对象获取属性
            /// </summary>
            /// <param name="context">提供格式上下文的ITypeDescriptorContext</param>
            /// <returns>bool型</returns>
            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                // Together with GetProperties this makes the grid show the value with expandable
                // child rows.
                return true;
            }

            /// <summary>
            /// 返回给定值对象的属性
            /// </summary>
            /// <param name="context">提供格式上下文的ITypeDescriptorContext</param>
            /// <param name="value">类型对象</param>
            /// <param name="attributes">筛选属性</param>
            /// <returns>PropertyDescriptorCollection，具有指定属性的属性描述符，该属性用在指定筛选器特性的特定数组中</returns>
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Ignores the value passed in and describes the type itself, filtered by the given
                // attributes, so the children shown are Inside, Middle and Outside with their
                // display names.
                return TypeDescriptor.GetProperties(typeof(EQiangMenu_SPJ), attributes);
            }
        }

        /// <summary>
        /// 描述内侧
        /// </summary>
        [TypeConverter(typeof(JBStrConverter))]
        [DisplayName("内侧")]
        public string Inside
        {
            get
            {
                return _inside;
            }

            set
            {
                _inside = value;
            }
        }

        /// <summary>
        /// 描述中侧
        /// </summary>
        [DisplayName("中间")]
        [TypeConverter(typeof(JBStrConverter))]
        public string Middle
        {
            get
            {
                return _middle;
            }

            set
            {
                _middle = value;
            }
        }

        /// <summary>
        /// 描述外侧
        /// </summary>
        [DisplayName("外侧")]
        [TypeConverter(typeof(JBStrConverter))]
        public string Outside
        {
            get
            {
                return _outside;
            }

            set
            {
                _outside = value;
            }
        }

        /// <summary>
        /// 输出为A,B,C的字符形式
        /// </summary>
        /// <returns>string，返回技物符合格式的字符串</returns>
        public override string ToString()
        {
            // Inside alone is the result when the other layers add nothing. A Middle that is
            // non-empty and differs from Inside gives all three pieces, as the defaults do:
            // "HPB300,HRB335,HRB400". Otherwise an Outside that differs from Inside gives two
            // pieces, which ConvertFrom reads back with Middle equal to Inside.
            string Result = Inside;
            if (Middle != "" && Middle != Inside)
            {
                Result = Inside + "," + Middle + "," + Outside;
            }
            else if (Outside != Inside)
            {
                Result = Inside + "," + Outside;
            }
            return Result;
        }

        /// <summary>
        /// 默认初始值
        /// </summary>
        public EQiangMenu_SPJ()
        {
            // The defaults differ in every layer, so a new value prints as three pieces.
            Inside = "HPB300";
            Middle = "HRB335";
            Outside = "HRB400";
        }
    }
}
