using System.Collections.Generic;
using GalveLor.Entity;

namespace GalveLor
{
    /// <summary>
    /// Template folders and template files returned together as one result.
    /// </summary>
    public class RetTemplateList
    {
        public List<TemplatedirEntity> ListTemplateDirs { get; set; }
        public List<TemplatefilesEntity> ListTemplateFiles { get; set; }

    }
}
