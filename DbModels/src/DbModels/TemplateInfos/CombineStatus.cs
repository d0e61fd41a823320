/*
 * Lists the four states a combine can report, in declared order.
 */
namespace DbModels.TemplateInfos {
	public enum CombineStatus {
		NeedCompine,
		Starting,
		Error,
		Succes
	}
}
