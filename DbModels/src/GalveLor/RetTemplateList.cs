/*
 * Carries template directories and files as JSON lists, with JsonIgnore alias names over the same
 * lists. Also computes the MD5 of a file on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using GalveLor.Entity;

namespace GalveLor
{
    public class RetTemplateList
    {
        public List<TemplatedirEntity> ListTemplateDirs { get; set; }
        public List<TemplatefilesEntity> ListTemplateFiles { get; set; }

        /// <summary>
        /// 目录，即ListTemplateDirs
        /// </summary>
        [JsonIgnore]
        public List<TemplatedirEntity> TemplatedirEntitys { get => ListTemplateDirs; set => ListTemplateDirs = value; }

        /// <summary>
        /// 文件，即ListTemplateFiles
        /// </summary>
        [JsonIgnore]
        public List<TemplatefilesEntity> ListFiles { get => ListTemplateFiles; set => ListTemplateFiles = value; }

        /// <summary>
        /// 文件内容的MD5（小写十六进制），与服务保存的FileMd5相同
        /// </summary>
        public static string FileMd5(string path)
        {
            // Reads the whole file into memory before hashing. Convert.ToHexString gives
            // upper-case hex, so ToLower yields the 32 lower-case characters to compare.
            return Convert.ToHexString(MD5.HashData(File.ReadAllBytes(path))).ToLower();
        }

    }
}
