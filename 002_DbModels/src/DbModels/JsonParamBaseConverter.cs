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
        /// fill it. The instances start with empty arguments, and deserialization sets their
        /// values.
        /// </summary>
        protected override ParamBase Create(Type objectType, JObject jsonObject)
        {
            var combParam = new CombParam("");
            var checkedParam = new CheckedParam("", false);
            var radioParams = new RadioParams("");
            var errorParam = new ErrorParam("", "");
            var radioParam = new RadioParam("", "", 0);
            var valueParam = new ValueParam("", "");
            string s_paramType = jsonObject["ParamType"].ToString();
            ParamType paramType;

            // An unparsable ParamType leaves the enum at its default value. Any value the switch
            // does not handle falls back to CombParam.
            Enum.TryParse(s_paramType, out paramType);
            switch (paramType)
            {
                case ParamType.ValueParam:
                    return valueParam;
                case ParamType.RadioParam:
                    return radioParam;
                case ParamType.CheckedParam:
                    return checkedParam;
                case ParamType.CombParam:
                    return combParam;
                case ParamType.RadioParams:
                    return radioParams;
                case ParamType.ErrorParam:
                    return errorParam;
                default:
                    break;
            }

            return combParam;
        }
    }
}
