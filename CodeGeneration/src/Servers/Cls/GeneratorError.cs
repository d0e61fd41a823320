/*
 * Holds one generation error: the file it came from, an ErrorType with a display string looked up
 * from that type, and a message Text. Setting TableInfo rewrites Text in place, so Text has to be
 * set before it. Each further set wraps the current Text again.
 */
using DbModels;
using DbModels.TemplateInfos;

namespace CodeGeneration.Servers.Cls
{
    public class GeneratorError
    {
        FileInfomation _FileInfomation;
        public FileInfomation FileInfomation
        {
            get
            {
                return _FileInfomation;
            }
            set
            {
                _FileInfomation = value;
            }
        }
        public string FilePath
        {
            get
            {
                // This is null when no file is attached.
                return _FileInfomation != null ? _FileInfomation.FilePath : null;
            }
        }

        public ErrorTypes ErrorType { get; set; }

        public string ErrorString
        {
            get
            {
                // Returns the string tied to the current ErrorType value through Extends.GetValue.
                return DbModels.Enums.Extends.GetValue<ErrorTypes, string>(ErrorType);
            }
        }
        TableInfo _TableInfo;
        public TableInfo TableInfo
        {
            get
            {
                return _TableInfo;
            }
            set
            {
                _TableInfo = value;
                // With a table, Text is bracketed and joined with the database name, a
                // view-or-table word and the table name. Without a table, it is joined with the
                // file's output directory and output file name, which are blank when
                // FileInfomation is null.
                if (_TableInfo != null)
                {
                    var tb = _TableInfo.IsView ? "视图" : "表";
                    Text = $"[{Text}]在{_TableInfo.DbName}[{tb}:{_TableInfo.TableName}]中出错";
                }
                else
                {
                    Text = $"[{Text}]在{FileInfomation?.FileOuputDir}\\{FileInfomation?.OuputFileName}";
                }
            }
        }
        public string Text { get; set; }

    }
}
