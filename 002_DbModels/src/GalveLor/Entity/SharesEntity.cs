using LYPUtils.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GalveLor.Entity
{
    /// <summary>
    /// A shared project entry; UserName and IsVertify are kept out of the database mapping and
    /// filled in separately.
    /// </summary>
    public class SharesEntity : BindBase
    {
        string _UserName;
        bool _IsVertify;

        /// <summary>
        /// Not mapped to a column, so the value must be set after every load.
        /// </summary>
        [NotMapped]
        public string UserName { get => _UserName; set => _UserName = value; }
        [NotMapped]
        public bool IsVertify { get => _IsVertify; set => _IsVertify = value; }

        int _Id;
        int _UserId;
        string _UploadMac;
        string _FilesSerize;
        DateTime _UploadTime;
        string _ProjectName;
        string _Description;
        /// <summary>
        /// Star is kept separately from the per-rating counts Star1 to Star5; InitStar derives it
        /// from them.
        /// </summary>
        double _Star;
        int _Star1;
        int _Star2;
        int _Star3;
        int _Star4;
        int _Star5;
        int _Size;
        string _Language;
        int _TotalDownload;
        string _Ver;
        string _Guid;
        string _JianRon;

        /// <summary>
        /// Sets Star to the average rating from the counts Star1 to Star5, or 0 with no rating.
        /// </summary>
        public void InitStar()
        {
            int count = Star1 + Star2 + Star3 + Star4 + Star5;
            Star = count == 0 ? 0 : (Star1 + 2.0 * Star2 + 3.0 * Star3 + 4.0 * Star4 + 5.0 * Star5) / count;
        }

        /// <summary>
        /// Plain setters with no notification, even though the class derives from BindBase.
        /// </summary>
        public int Id { get => _Id; set => _Id = value; }
        public int UserId { get => _UserId; set => _UserId = value; }
        public string UploadMac { get => _UploadMac; set => _UploadMac = value; }
        public string FilesSerize { get => _FilesSerize; set => _FilesSerize = value; }
        public DateTime UploadTime { get => _UploadTime; set => _UploadTime = value; }
        public string ProjectName { get => _ProjectName; set => _ProjectName = value; }
        public string Description { get => _Description; set => _Description = value; }
        public double Star { get => _Star; set => _Star = value; }
        public int Star1 { get => _Star1; set => _Star1 = value; }
        public int Star2 { get => _Star2; set => _Star2 = value; }
        public int Star3 { get => _Star3; set => _Star3 = value; }
        public int Star4 { get => _Star4; set => _Star4 = value; }
        public int Star5 { get => _Star5; set => _Star5 = value; }
        public int Size { get => _Size; set => _Size = value; }
        public string Language { get => _Language; set => _Language = value; }
        public int TotalDownload { get => _TotalDownload; set => _TotalDownload = value; }
        public string Ver { get => _Ver; set => _Ver = value; }
        public string Guid { get => _Guid; set => _Guid = value; }
        public string JianRon { get => _JianRon; set => _JianRon = value; }
    }
}
