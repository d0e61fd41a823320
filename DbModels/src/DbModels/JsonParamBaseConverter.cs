using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace DbModels
{
    /// <summary>
    /// Json解析器
    /// </summary>
    public class JsonParamBaseConverter : LYPUtils.JsonCreationConverter<ParamBase>
    {
        /// <summary>
        /// Picks the concrete ParamBase subclass from the "ParamType" field so Newtonsoft.Json can
        /// fill it. The instances start empty, and deserialization sets their values.
        /// </summary>
        protected override ParamBase Create(Type objectType, JObject jsonObject)
        {
            string s_paramType = jsonObject["ParamType"].ToString();
            ParamType paramType;

            // An unparsable ParamType leaves the enum at its default value. Any value the switch
            // does not handle falls back to StringParam.
            Enum.TryParse(s_paramType, out paramType);
            switch (paramType)
            {
                case ParamType.Bool:
                    return new BoolParam();
                case ParamType.Select:
                    return new SelectParam();
                case ParamType.MSelect:
                    return new MSelectParam();
                case ParamType.Dir:
                    return new DirParam();
                case ParamType.File:
                    return new FileParam();
                case ParamType.SaveFile:
                    return new SaveFileParam();
                case ParamType.Int:
                    return new IntParam();
                case ParamType.Double:
                    return new DoubleParam();
                default:
                    break;
            }

            return new StringParam();
        }
    }
}
