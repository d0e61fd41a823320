/*
 * Declares one settable flag telling whether an implementing item is expanded.
 */
namespace DbModels {
	public interface IExpandable {
		bool IsExpanded { get; set; }
	}
}
