/*
 * Builds the ordered game credits as a list of title and names pairs. The static GetGameCredits
 * method creates a new list on each call, looks up every title through Localization.Localize and
 * adds the entries in display order. Entries with an empty title and a single empty name split the
 * list into three groups.
 */
using System.Collections.Generic;

/// <summary>
/// One credits entry: a role heading and the people or organisations listed under it.
/// </summary>
public class GameCredits
{
	/// <summary>
	/// Localized heading text; empty for the spacer entries.
	/// </summary>
	public string Title;
	/// <summary>
	/// Names shown under the heading; spacer entries hold one empty string rather than an empty
	/// list.
	/// </summary>
	public List<string> Names;

	/// <summary>
	/// Stores the given list reference as is, so later changes to the caller's list show up in this
	/// entry.
	/// </summary>
	public GameCredits(string title, List<string> names)
	{
		this.Title = title;
		this.Names = names;
	}

	/// <summary>
	/// Returns a new list of 22 entries in the order they are added; the caller owns it and may
	/// change it without affecting later calls.
	/// </summary>
	public static List<GameCredits> GetGameCredits()
	{
		List<GameCredits> credits = new List<GameCredits>();
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_developed_by_title"), 
		                            new List<string>() { "Sample Developer Studio" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_producer_title"), 
		                            new List<string>() { "Alex Carter", "Ben Morgan" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_designer_title"), 
		                            new List<string>() { "Carl Walker" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_programmer_title"), 
		                            new List<string>() { "Carl Walker", "Dana Fields", "Evan Brooks", "Frank Hale"}));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_graphics_title"), 
		                            new List<string>() { "Gina Price" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_sound_title"), 
		                            new List<string>() { "Henry Stone" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_qa_team_title"), 
		                            new List<string>() { "Ivy Turner", "Jack Reed", "Kate Lowe", "Liam Ford",  "Mia Grant" }));
		
		// First spacer, ending the developer group; it has one element so per-name loops still run
		// once.
		credits.Add(new GameCredits(string.Empty, new List<string>() { string.Empty }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_produced_by_title"), 
		                            new List<string>() { "Sample Publisher Corporation" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_head_mobile_title"), 
		                            new List<string>() { "Noah Bell" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_director_title"), 
		                            new List<string>() { "Olivia Hart" }));
		
		// The producer title key is used twice, so a title does not uniquely identify an entry.
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_producer_title"), 
		                            new List<string>() { "Paul Quinn" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_associate_producer_title"), 
		                            new List<string>() { "Rachel Young" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_marketing_title"), 
		                            new List<string>() { "Sam Doyle" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_special_thanks_title"), 
		                            new List<string>() { "Tina Marsh", "Uma West", "Wade Ellis", "Xena Holt",  "Yuri Park", 
			"Zack Cole", "Amy Nash",  "Bill Ortiz", "Cara Webb" } ));

		credits.Add(new GameCredits(string.Empty, new List<string>() { string.Empty }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_qa_by"), 
		                            new List<string>() { "Sample Test Lab" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_qa_manager_title"), 
		                            new List<string>() { "Dean Foster" }));
		
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_qa_lead_title"), 
		                            new List<string>() { "Elle Grey" }));
		
		// The QA team title also appears twice, once in each group.
		credits.Add(new GameCredits(Localization.Localize("GAMECREDITS_qa_team_title"), 
		                            new List<string>() { "Finn Adams", "Gail Burke", "Hugo Dale", 
			"Iris Kane Moss", "Joel Ray Wood", "Kyle Fenn", 
			"Lena Frost", "Max Hurst", "Nina Rowe", "Owen Shaw",
			"Pia Lord"}));

		credits.Add(new GameCredits(string.Empty, new List<string>() { string.Empty }));
		
		// Two spacers in a row close the list.
		credits.Add(new GameCredits(string.Empty, new List<string>() { string.Empty }));
		
		return credits;
	}
}
