using System.Windows.Forms;

namespace FXCommon
{
	/// <summary>
	/// 簡単なメッセージボックスのクラス。
	/// </summary>
	public class EasyMessageBox
	{
		/// <summary>
		/// Error用のメッセージボックス
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="title">タイトル。nullならError。</param>
		/// <returns>戻り値</returns>
		public static DialogResult MessageError(string message, string title )
		{
		    // Falls back to a default title whenever Tool.IsNull is true for title.
		    if( Tool.IsNull(title))
		        title = "Error";

		    // OK button with the error (Hand) icon. The result is always OK.
		    return MessageBox.Show( message, title, 
				MessageBoxButtons.OK,
				MessageBoxIcon.Hand );
		}

		/// <summary>
		/// 質問用のメッセージボックス
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="title">タイトル。nullならQuestion。</param>
		/// <returns>戻り値</returns>
		public static DialogResult MessageQuestion(string message, string title )
		{
		    if( Tool.IsNull(title))
		        title = "Question";

			// Returns Yes or No, which callers should check.
			return MessageBox.Show( message, title, 
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question );
		}

		/// <summary>
		/// 情報表示用のメッセージボックス
		/// </summary>
		/// <param name="message">メッセージ</param>
		/// <param name="title">タイトル。nullならInformation。</param>
		/// <returns>戻り値</returns>
		public static DialogResult MessageInformation(string message, string title )
		{
		    if( Tool.IsNull(title))
		        title = "Information";
			// OK button with the information (Asterisk) icon.
			return MessageBox.Show( message, title, 
				MessageBoxButtons.OK,
				MessageBoxIcon.Asterisk );
		}
	}
}
