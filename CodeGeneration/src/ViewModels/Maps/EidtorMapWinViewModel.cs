/*
 * Lets the user edit the rows of a Map taken from a file entry and save them. When the view loads,
 * the Map comes from MapFileInfomation.CodeData and the title from its ViewName. Confirming runs a
 * fixed order: reject a null Map, tidy the rows with Trim, validate them with Check, save through
 * MapHelper, then publish UpdateTempateSetsEvent carrying the file entry. The aggregator is
 * static, so every instance publishes on the same one, and listeners must subscribe through it.
 */
using DbModels;
using DbModels.TemplateInfos;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CodeGeneration.ViewModels.Maps
{
    class EidtorMapWinViewModel:WindowBindBase
    {
        /// <summary>
        /// Static, so all instances of this view model share one aggregator; a subscriber reached
        /// through any instance's EventAggregator sees events published by any other.
        /// </summary>
        static readonly IEventAggregator eventAggregator = new EventAggregator();

        /// <summary>
        /// 程序内的事件：映射保存后发布 UpdateTempateSetsEvent
        /// </summary>
        public IEventAggregator EventAggregator
        {
            get { return eventAggregator; }
        }

        FileInfomation fileInfomation;
        /// <summary>
        /// 文件属性
        /// </summary>
        public FileInfomation MapFileInfomation
        {
            get { return fileInfomation; }
            set { SetProperty(ref fileInfomation, value); }
        }

        protected override void OnViewLoaded()
        {
            if (MapFileInfomation != null)
            {
                Title = $"编辑{MapFileInfomation.ViewName}";
                // "as" yields null when CodeData is not a Map, and ExecuteCmdConfirm then shows a
                // message instead of saving.
                this.Map = MapFileInfomation.CodeData as DbModels.Map;
            }

            
        }

        string title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        Map map;
        /// <summary>
        /// 编辑的实体
        /// </summary>
        public Map Map
        {
            get { return map; }
            set { SetProperty(ref map, value); }
        }

        DelegateCommand _CmdConfirm;
        public DelegateCommand CmdConfirm
        {
            get
            {
                return _CmdConfirm ?? (_CmdConfirm = new DelegateCommand(ExecuteCmdConfirm));
            }
        }

        void ExecuteCmdConfirm()
        {
           

            if (Map == null)
            {
                var info = new MessageBoxConfirmation($"对象不能为空！", isOK:true);
                new InteractionRequest<object>().Raise(info);
                return;
            }


            // Trim runs before Check and the save, so rows holding only whitespace in all four
            // fields are not stored.
            Trim();

            if (!Check())
            {
                return;
            }


             
            //存储
            MapHelper.Save(MapFileInfomation, Map);

        

           

            // Published only after Check passed and the save ran; the payload is an object array
            // whose single element is the edited file entry. The window is not closed here.
            this.EventAggregator.GetEvent<UpdateTempateSetsEvent>().Publish(new object[]
            {
               MapFileInfomation
            });

        }

        /// <summary>
        /// 修剪
        /// </summary>
        void Trim()
        {
            // Any exception in this block is swallowed, and ExecuteCmdConfirm goes on to Check and
            // the save.
            try
            {

                // Only Extra is trimmed, and only when it is not blank and contains a space; e.g.
                // " note " becomes "note", while "\tnote" with no space is left as is. ToList
                // materializes the matches before their values change.
                foreach (var item in Map.Items.Where(e => (!string.IsNullOrEmpty(e.Extra?.Trim())) && ((e.Extra).Contains(" ")))?.ToList())
                {
                    item.Extra = item.Extra.Trim();
                }

                // A row is removed only when all four fields are non-null and empty after
                // trimming; a null field compares unequal to string.Empty, so such a row is kept.
                Map.Items.RemoveWhere(item => item.Extra?.Trim() == string.Empty
                  && item.TypeName?.Trim() == string.Empty
                  && item.PropName?.Trim() == string.Empty
                  && item.ColName?.Trim() == string.Empty);
            }
            catch(Exception ex)
            {

            }
            
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <returns></returns>
        bool Check()
        {
            // Rejects a row whose Extra is set while TypeName, PropName and ColName are all blank;
            // with these ?. comparisons a null Extra also counts as set.
            if (Map.Items.Any(item => item.Extra?.Trim() != string.Empty
               && item.TypeName?.Trim() == string.Empty
                && item.PropName?.Trim() == string.Empty
                && item.ColName?.Trim() == string.Empty))
            {
                var info = new MessageBoxConfirmation($"不允许只设置注释！", isOK: true);
                new InteractionRequest<object>().Raise(info);
                return false;
            }

            // Rejects a row where exactly one of TypeName, PropName and ColName is filled; here a
            // null value counts as filled and an empty or whitespace one as blank.
            if (Map.Items.Any(item => ((item.TypeName?.Trim() != string.Empty
               && item.PropName?.Trim() == string.Empty
                && item.ColName?.Trim() == string.Empty))
                || (item.TypeName?.Trim() == string.Empty
               && item.PropName?.Trim() != string.Empty
                && item.ColName?.Trim() == string.Empty)
                || (item.TypeName?.Trim() == string.Empty
               && item.PropName?.Trim() == string.Empty
                && item.ColName?.Trim() != string.Empty))
                )
            {
                var info = new MessageBoxConfirmation($"模型类型、属性名、字段名必须同时配置！", isOK: true);
                new InteractionRequest<object>().Raise(info);
                return false;
            }
            // 三项中填了两项的行同样不完整
            if (Map.Items.Any(item => new[] { item.TypeName, item.PropName, item.ColName }.Count(n => !string.IsNullOrWhiteSpace(n)) == 2))
            {
                // IsNullOrWhiteSpace treats null as blank, unlike the checks above; e.g. TypeName
                // "int", PropName "Id", ColName "" counts two and is rejected. With this check, a
                // row passes only when all three names or none of them are set.
                new InteractionRequest<object>().Raise(new MessageBoxConfirmation($"模型类型、属性名、字段名必须同时配置！", isOK: true));
                return false;
            }
            return true;
        }
    }
}
