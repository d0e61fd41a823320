// Stand-in for the maker's online service: the shared template store; not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DbModels.NetWorks.Models.Yun;
using GalveLor.Entity;
using GalveLor.RetModels;
using Newtonsoft.Json;
using ZipFile = DbModels.NetWorks.Models.Yun.ZipFile;

namespace GalveLor.YunClient
{
    public partial class ApiClient
    {
        /// <summary>
        /// The store's entries; each entry's files are kept in store/[Guid]/[n].zip, in the order of its
        /// FilesSerize list.
        /// </summary>
        const string SharesFile = "store/shares.json";

        const string VotesFile = "store/votes.json";

        const int PageSize = 10;

        /// <summary>
        /// Room each user has in the store (RetCodes.YunIsOutSpace).
        /// </summary>
        const long StoreSpace = 2L * 1024 * 1024 * 1024;

        /// <summary>
        /// One user's rating of one entry.
        /// </summary>
        internal class Vote
        {
            public int ShareId { get; set; }
            public int UserId { get; set; }
            public int Star { get; set; }
        }

        /// <summary>
        /// The entry with its uploader's name, which is not kept with it.
        /// </summary>
        SharesEntity WithUserName(SharesEntity entry)
        {
            entry.UserName = accounts.FirstOrDefault(x => x.Id == entry.UserId)?.LoginName;
            return entry;
        }

        string StoreDir(SharesEntity entry)
        {
            return Path.Combine(dir, "store", entry.Guid);
        }

        /// <summary>
        /// Shares a project: each SharedModel's file is the ZipFile with the same Uid. With isUpdateHis the
        /// user's entry sharedEntityId is replaced, keeping its ratings and downloads; otherwise a new entry
        /// is made. Data is the stored entry (SharesEntity).
        /// </summary>
        public RetCode Upload(List<SharedModel> sharedModels, List<ZipFile> zipFiles, string ProjectName, string Description, bool isUpdateHis, string language, int? sharedEntityId, int ver1, int ver2, int ver3, string JianRon)
        {
            return Call(account =>
            {
                var shares = Read<List<SharesEntity>>(SharesFile);
                var bytes = (sharedModels ?? new List<SharedModel>()).Select(x => zipFiles?.FirstOrDefault(z => z.Uid == x.Uid)?.FileBytes).ToList();
                if (string.IsNullOrEmpty(ProjectName) || bytes.Count == 0 || bytes.Contains(null))
                {
                    return Fail(RetCodes.DataError);
                }
                var entry = isUpdateHis
                    ? shares.FirstOrDefault(x => x.Id == sharedEntityId && x.UserId == account.Id)
                    : new SharesEntity { Id = shares.Count == 0 ? 1 : shares.Max(x => x.Id) + 1, Guid = Guid.NewGuid().ToString("N"), UserId = account.Id };
                if (entry == null)
                {
                    return Fail(RetCodes.NullError);
                }
                var size = bytes.Sum(x => x.Length);
                if (shares.Where(x => x.UserId == account.Id && x != entry).Sum(x => (long)x.Size) + size > StoreSpace)
                {
                    return Fail(RetCodes.YunIsOutSpace);
                }
                if (Directory.Exists(StoreDir(entry)))
                {
                    Directory.Delete(StoreDir(entry), true);
                }
                Directory.CreateDirectory(StoreDir(entry));
                for (int i = 0; i < bytes.Count; i++)
                {
                    File.WriteAllBytes(Path.Combine(StoreDir(entry), i + ".zip"), bytes[i]);
                }
                entry.UploadMac = cookies.GetValueOrDefault("MacAddress");
                entry.FilesSerize = JsonConvert.SerializeObject(sharedModels);
                entry.UploadTime = DateTime.Now;
                entry.ProjectName = ProjectName;
                entry.Description = Description;
                entry.Size = size;
                entry.Language = language;
                entry.Ver = ver1 + "." + ver2 + "." + ver3;
                entry.JianRon = JianRon;
                if (!shares.Contains(entry))
                {
                    shares.Add(entry);
                }
                Write(SharesFile, shares);
                return Ok(WithUserName(entry), "上传成功");
            });
        }

        /// <summary>
        /// What this user has shared, newest first; Data is a SharesEntity[].
        /// </summary>
        public RetCode YunGetHis()
        {
            return Call(account =>
            {
                var shares = Read<List<SharesEntity>>(SharesFile);
                return Ok(shares.Where(x => x.UserId == account.Id).OrderByDescending(x => x.UploadTime).Select(WithUserName).ToArray());
            });
        }

        /// <summary>
        /// One page (of 10; currentPage counts from 1) of the entries whose project name or description
        /// holds searchText, in language when one is given; orderby 1 puts the most downloaded first, 2 the
        /// best rated, anything else the newest. Data is a RetStoreList.
        /// </summary>
        public RetCode YunGetList(string searchText, int currentPage, int orderby, string language)
        {
            return Call(account =>
            {
                var found = Read<List<SharesEntity>>(SharesFile).Where(x =>
                    (string.IsNullOrEmpty(searchText)
                        || (x.ProjectName ?? "").Contains(searchText, StringComparison.OrdinalIgnoreCase)
                        || (x.Description ?? "").Contains(searchText, StringComparison.OrdinalIgnoreCase))
                    && (string.IsNullOrEmpty(language) || string.Equals(x.Language, language, StringComparison.OrdinalIgnoreCase)));
                var list = (orderby == 1 ? found.OrderByDescending(x => x.TotalDownload)
                    : orderby == 2 ? found.OrderByDescending(x => x.Star)
                    : found.OrderByDescending(x => x.UploadTime)).ToList();
                return Ok(new RetStoreList
                {
                    LisSharesEntitys = list.Skip((Math.Max(currentPage, 1) - 1) * PageSize).Take(PageSize).Select(WithUserName).ToList(),
                    TotalNum = list.Count,
                    PageSize = PageSize
                });
            });
        }

        /// <summary>
        /// Rates the entry with xi stars (1 to 5); a user's new rating of an entry replaces the earlier one.
        /// Data is the entry with its new counts and average (SharesEntity).
        /// </summary>
        public RetCode YunTouPiao(SharesEntity model, int xi)
        {
            return Call(account =>
            {
                var shares = Read<List<SharesEntity>>(SharesFile);
                var entry = shares.FirstOrDefault(x => x.Id == model.Id);
                if (entry == null)
                {
                    return Fail(RetCodes.NullError);
                }
                if (xi < 1 || xi > 5)
                {
                    return Fail(RetCodes.DataError);
                }
                var votes = Read<List<Vote>>(VotesFile);
                votes.RemoveAll(x => x.ShareId == entry.Id && x.UserId == account.Id);
                votes.Add(new Vote { ShareId = entry.Id, UserId = account.Id, Star = xi });
                var stars = votes.Where(x => x.ShareId == entry.Id).Select(x => x.Star).ToList();
                entry.Star1 = stars.Count(x => x == 1);
                entry.Star2 = stars.Count(x => x == 2);
                entry.Star3 = stars.Count(x => x == 3);
                entry.Star4 = stars.Count(x => x == 4);
                entry.Star5 = stars.Count(x => x == 5);
                entry.InitStar();
                Write(VotesFile, votes);
                Write(SharesFile, shares);
                return Ok(WithUserName(entry), "投票成功");
            });
        }

        /// <summary>
        /// Counts a download of the entry; Data is its new download count (int). The files come with
        /// YunGetDetail.
        /// </summary>
        public RetCode YunDownload(SharesEntity model)
        {
            return Call(account =>
            {
                var shares = Read<List<SharesEntity>>(SharesFile);
                var entry = shares.FirstOrDefault(x => x.Id == model.Id);
                if (entry == null)
                {
                    return Fail(RetCodes.NullError);
                }
                entry.TotalDownload++;
                Write(SharesFile, shares);
                return Ok(entry.TotalDownload);
            });
        }

        /// <summary>
        /// Moderation, for the admin level (VipSupper) only: anyone else gets 32 with that level in Data.
        /// A legal entry (isValid) is marked verified, a sensitive one leaves the store; its uploader is
        /// mailed sendEmailContent.
        /// </summary>
        public RetCode YunVertify(SharesEntity model, bool isValid, string sendEmailContent)
        {
            return Call(account =>
            {
                if (account.UserType < UserTypes.VipSupper)
                {
                    return new RetCode { ResultCode = 32, Message = "审核需要管理员权限", Data = UserTypes.VipSupper };
                }
                var shares = Read<List<SharesEntity>>(SharesFile);
                var entry = shares.FirstOrDefault(x => x.Id == model.Id);
                if (entry == null)
                {
                    return Fail(RetCodes.NullError);
                }
                if (isValid)
                {
                    entry.IsVertify = true;
                }
                else
                {
                    shares.Remove(entry);
                    Directory.Delete(StoreDir(entry), true);
                }
                Write(SharesFile, shares);
                SendMail(accounts.FirstOrDefault(x => x.Id == entry.UserId)?.LoginEmail, sendEmailContent);
                return Ok(null, "审核完成");
            });
        }

        /// <summary>
        /// A request to have a template made, for when the store has none that fits: kept, as a mail is, in
        /// the service's "asks" folder with the telephone and the session's user, if there is one. The
        /// description is needed.
        /// </summary>
        public RetCode AskTemplate(string telephone, string description)
        {
            return Call(account =>
            {
                if (string.IsNullOrWhiteSpace(description))
                {
                    return RetCodes.Error("请填写需要的模板");
                }
                Keep("asks", "From: " + account?.LoginName + Environment.NewLine + "Telephone: " + telephone, description);
                return Ok(null, "模板请求已发送");
            }, false);
        }

        /// <summary>
        /// The files of the entry with this Guid; Data is a zip (byte[]) holding the JSON list of each
        /// file's FilePath, FileName and FileBytes.
        /// </summary>
        public RetCode YunGetDetail(string guid)
        {
            return Call(account =>
            {
                var entry = Read<List<SharesEntity>>(SharesFile).FirstOrDefault(x => x.Guid == guid);
                if (entry == null)
                {
                    return Fail(RetCodes.NullError);
                }
                var files = JsonConvert.DeserializeObject<List<SharedModel>>(entry.FilesSerize)
                    .Select((x, i) => new { x.FilePath, x.FileName, FileBytes = File.ReadAllBytes(Path.Combine(StoreDir(entry), i + ".zip")) });
                using (var bytes = new MemoryStream())
                {
                    using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create))
                    using (var writer = new StreamWriter(zip.CreateEntry("detail.json").Open()))
                    {
                        writer.Write(JsonConvert.SerializeObject(files));
                    }
                    return Ok(bytes.ToArray());
                }
            });
        }
    }
}
