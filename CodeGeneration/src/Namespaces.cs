// Namespaces that the program's files import and that hold none of the types it uses;
// declared here so that those imports stay valid. A namespace leaves this list once a type lives in it.

namespace CodeGeneration.CodeTemplate { }
namespace CodeGeneration.CodeTemplate.DbManage { }
namespace CodeGeneration.Commons { }
namespace CodeGeneration.Common { }
namespace CodeGeneration.Data { }
namespace CodeGeneration.Extentions { }
namespace CodeGeneration.Model { }
namespace CodeGeneration.Models { }
namespace CodeGeneration.MyEnums { }
namespace CodeGeneration.Tools { }

namespace CodeGeneration.ViewModels.Config { }
namespace CodeGeneration.ViewModels.FilesManage { }
namespace CodeGeneration.ui { }
namespace CodeGeneration.ui.template { }
namespace CodeGeneration.ui.user { }
namespace CodeGeneration.ui.yun { }
namespace DbModels.Encryption { }
namespace DbModels.MyEnums { }
namespace DbTables { }
namespace ExceptionReport.eUtils { }
namespace GalveLor.Models { }
namespace LYPUtils.Conf { }
namespace LYPUtils.Converts { }
namespace LYPUtils.Converts.Encodings { }
namespace LYPUtils.Cryptos.Algorithms { }
namespace LYPUtils.JsonData { }

namespace LYPUtilsExtends.ConfExtends { }
namespace LYPUtilsExtends.FPanelDlg { }
namespace LYPUtilsExtends.File { }
namespace LYPUtilsExtends.FileUtils { }
namespace LYPUtilsExtends.Json { }
namespace LYPUtilsExtends.RetModelExtends { }
namespace LYPUtilsExtends.Ui { }
namespace LYPUtilsExtends.Winforms { }

namespace NetStandardService.Models.RetModels { }
namespace ProviderServices { }
namespace SOLVARIAPrism.Modles.Interfaces { }
namespace SOLVARIAUtils.Events { }
namespace SOLVARIAUtils.Extends { }
namespace SaveData.SaveTemplHandle { }
namespace renlalia { }
namespace renlalia.Entity { }
