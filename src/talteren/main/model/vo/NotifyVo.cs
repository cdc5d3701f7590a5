/*
 * Value type carrying an alert's title, message and button label.
 */
namespace talteren.main.model.vo
{
	public struct NotifyVo
	{
		public string title;
		public string message;
		public string btn_label;
	}
}
