/// <summary>
/// The languages of the string tables. The id is saved as the PlayerPrefs int "Lang", so the order
/// must not change.
/// </summary>
public class Language
{
	public enum eLanguage
	{
		English,
		French,
		German,
		Italian,
		Spanish,
		Portugal,
		Russian,
		Korean,
		Chinese,
		Japanese
	}
}
