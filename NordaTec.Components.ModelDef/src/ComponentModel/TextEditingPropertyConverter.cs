/*
 * Checks text typed into a property grid for definition properties before it is accepted.
 * CanConvertFrom accepts only string input and only for the property names that IsSupported lists.
 * ConvertFrom passes the value to ValidateValue, which throws an exception carrying a resource
 * message for bad input and otherwise returns the text as a string. Both steps look up the name of
 * context.PropertyDescriptor, so the context must carry a descriptor. Two protected helpers give
 * subclasses the definition list for a context and the fixed-point definition for a fixed-point
 * entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using NordaTec.Components.ModelDef.Properties;

namespace NordaTec.Components.ModelDef.ComponentModel
{
    class TextEditingPropertyConverter : TypeConverter
    {
        /// <summary>
        /// Each name is compared with PropertyDescriptor.Name, so it must match the property name
        /// exactly, case included.
        /// </summary>
        protected const string K_PROPERTYNAME_IDINSOURCE = "IDInSource";
        protected const string K_PROPERTYNAME_NAMEONMODEL = "NameOnModel";
        protected const string K_PROPERTYNAME_NAME = "Name";
        protected const string K_PROPERTYNAME_LABEL = "Label";
        protected const string K_PROPERTYNAME_ENABLED2D = "Enabled2D";
        protected const string K_PROPERTYNAME_UNIT = "Unit";
        protected const string K_PROPERTYNAME_DATATYPE = "DataType";
        protected const string K_PROPERTYNAME_MODELDATATYPE = "ModelDataType";
        protected const string K_PROPERTYNAME_SELECTSTRING = "SelectString";
        protected const string K_PROPERTYNAME_NUMDIGITS = "NumDigitsAfterDecimal";
        protected const string K_PROPERTYNAME_UPPERLIMIT = "UpperLimit";
        protected const string K_PROPERTYNAME_LOWERLIMIT = "LowerLimit";
        protected const string K_PROPERTYNAME_ISARRAY = "IsArray";
        protected const string K_PROPERTYNAME_ROWSIZE = "RowSize";
        protected const string K_PROPERTYNAME_COLUMNSIZE = "ColumnSize";
        protected const string K_PROPERTYNAME_STEP = "Step";
        protected const string K_PROPERTYNAME_PERSIST = "Persist";
        protected const string K_PROPERTYNAME_SETUPTYPE = "SetupType";
        protected const string K_PROPERTYNAME_DEFAULTVALUE = "DefaultValue";

        public TextEditingPropertyConverter()
            : base()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return IsSupported(context.PropertyDescriptor.Name, sourceType);
        }

        /// <summary>
        /// The result stays a string even for numeric properties such as UpperLimit; this method
        /// parses nothing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return ValidateValue(context, value);
        }

        /// <summary>
        /// Virtual, so a subclass can widen or narrow the set of accepted names; RowSize is listed
        /// but ColumnSize is not.
        /// </summary>
        protected virtual bool IsSupported(string propertyName, Type sourceType)
        {
            if (sourceType != typeof(String)) return false;

            switch (propertyName)
            {
                case K_PROPERTYNAME_NAME:
                case K_PROPERTYNAME_LABEL:
                case K_PROPERTYNAME_UNIT:
                case K_PROPERTYNAME_SELECTSTRING:
                case K_PROPERTYNAME_UPPERLIMIT:
                case K_PROPERTYNAME_LOWERLIMIT:
                case K_PROPERTYNAME_ROWSIZE:
                case K_PROPERTYNAME_STEP:
                case K_PROPERTYNAME_DEFAULTVALUE:
                    return true;

                default:
                    return false;
            }
        }

        protected virtual object ValidateValue(ITypeDescriptorContext context, object value)
        {
            string propertyName = context.PropertyDescriptor.Name;
            // Convert.ToString turns a null value into an empty string, so null is handled like
            // empty input below.
            string s = Convert.ToString(value);

            string illigalStr = string.Empty;

            switch (propertyName)
            {
                case K_PROPERTYNAME_NAME:
                case K_PROPERTYNAME_LABEL:
                case K_PROPERTYNAME_UNIT:
                case K_PROPERTYNAME_SELECTSTRING:
                    if (!string.IsNullOrEmpty(s))
                    {
                        illigalStr = string.Empty;

                        // Comma is checked before carriage return, so only one character is
                        // reported: for "a,b\r" the message names the comma.
                        if (s.IndexOf(",") > -1)
                        {
                            illigalStr = ",";
                        }
                        else if (s.IndexOf("\r") > -1)
                        {
                            illigalStr = Resources.DefinitionEditing_CarriageReturnText;
                        }

                        if (!string.IsNullOrEmpty(illigalStr))
                        {
                            throw new Exception(string.Format(
                                                    Resources.DefinitionEditing_NotIncludeCharStringErrorMsg,
                                                    illigalStr));
                        }
                    }

                    // Only Name must hold visible text, while Label, Unit and SelectString may be
                    // empty. A Name of two spaces passes the character checks but fails here.
                    if (propertyName == K_PROPERTYNAME_NAME)
                    {
                        if (string.IsNullOrWhiteSpace(s))
                        {
                            throw new Exception(Resources.DefinitionEditing_EmptyNameErrorMsg);
                        }
                    }

                    break;

                case K_PROPERTYNAME_UPPERLIMIT:
                case K_PROPERTYNAME_LOWERLIMIT:
                case K_PROPERTYNAME_ROWSIZE:
                case K_PROPERTYNAME_STEP:
                case K_PROPERTYNAME_DEFAULTVALUE:
                    // Numeric properties are checked only with CommonUtil.IsNumeric; no range, and
                    // no ordering between UpperLimit and LowerLimit, is checked here.
                    if (!CommonUtil.IsNumeric(s))
                    {
                        throw new Exception(Resources.DefinitionEditing_InputNumberErrorMsg);
                    }
                    break;

                default:
                    // Reached for any property name outside both lists, for example ColumnSize,
                    // which IsSupported also rejects.
                    throw new ArgumentOutOfRangeException("propertyName");
            }

            return s;
        }

        protected virtual List<CommonDefinition> GetList(ITypeDescriptorContext context)
        {
            return CommonUtil.GetCommonDefinitions(context);
        }

        protected virtual FixedPointDefinition GetFixedPointDefinition(CommonDefinition commonDefinition)
        {

            // Only a FixedPoint entry is looked up, by its FixedPointIDInSource in the FpDM of its
            // owner's owner. Every other data type yields null, so callers must handle a null
            // result.
            return commonDefinition.ModelDataType == ModelDataType.FixedPoint ?
                commonDefinition.Owner.Owner.FpDM[commonDefinition.FixedPointIDInSource] : null;
        }
    }
}
