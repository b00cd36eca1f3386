/*
 * Keeps server tournament data in static fields. SetTournaments records the clock offset between
 * this device and the server, stores the current and past lists, and selects the first entry of
 * each. Getters that take a dictionary read one field from any tournament, and the Current and
 * LastEnded variants apply them to the stored selections. Time-left values convert the server end
 * date to device time using the offset, so SetTournaments must run before any of them.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using System;

public class VPrizes_Tournament : MonoBehaviour {
	
	private static IDictionary currentTournament;
	
	private static IDictionary lastEndedTournament;
	
	private static IList tournaments;
	
	private static IList endedTournaments;
	
	/// <summary>
	/// Device time minus server time. Adding it to end minus device now gives time left on the
	/// server clock: with the server at 10:00, the device at 9:00 and the end at 12:00, the offset
	/// is -1 h and 3 h - 1 h = 2 h.
	/// </summary>
	private static TimeSpan localTimeDiff;
	
	public static void SetTournaments(IDictionary dict) {
		
		// DateTime.Parse reads stime using the device's culture.
		localTimeDiff = DateTime.Now.Subtract(DateTime.Parse((string)dict["stime"]));
		// A difference just short of minus one hour is snapped. Server 10:00:00 and device 9:00:02
		// give -00:59:58, with Minutes -59 and Hours 0, so the offset becomes exactly -1 h; other
		// offsets keep their seconds.
		if (localTimeDiff.Minutes == -59)
		{
			localTimeDiff = new TimeSpan(localTimeDiff.Hours - 1, 0, 0);
		}
		
		// "current" must hold a list, and each entry's ctID must be a string.
		tournaments = dict["current"] as IList;
		
		if(tournaments.Count > 0)
		{		
		// Every refresh reselects the first current tournament and overwrites the saved ID through
		// SetCurrentTournament.
		SetCurrentTournament((string)(tournaments[0] as IDictionary)["ctID"]);
		
		}else{
			currentTournament = null;
		}
		
		// Ended tournaments ("pt" fields) come under "past"; the first listed is the last one ended.
		endedTournaments = dict["past"] as IList;
		if(endedTournaments != null && endedTournaments.Count > 0)
		{
			lastEndedTournament = endedTournaments[0] as IDictionary;
		}else{
			lastEndedTournament = null;
		}
	}
	
	public static bool PlayedEndedTournamentOpen(IDictionary t)
	{
		if (t != null)
		{
			// Flags arrive as text. Only the exact string "1" counts as true, and a null value
			// gives false.
			return (t["ptPlayed"] != null && (string)t["ptPlayed"] == "1");
		}
		return false;
	}
	
	public static bool AskToPlayOnEveryInit()
	{
		// False when no current tournament is selected.
		return (currentTournament != null && currentTournament["askevr"] != null && (string)currentTournament["askevr"] == "1");
	}
	
	public static int GetEndedTournamentPoints(IDictionary t)
	{
		if (t != null)
		{
			// Parsed with int.Parse, so a null or non-numeric value throws.
			return int.Parse((string)t["ptPoints"]);
		}
		return 0;
	}
	
	public static int GetEndedTournamentWinnerPoints(IDictionary t)
	{
		if (t != null)
		{
			return int.Parse((string)t["ptWinnerPoints"]);
		}
		return 0;
	}
	
	public static string GetEndedTournamentName(IDictionary t)
	{
		if (t != null)
		{
			return (string)t["ptName"];
		}
		return null;
	}
	
	public static string GetEndedTournamentEnd(IDictionary t)
	{
		if (t != null)
		{
			return (string)t["ptEnddate"];
		}
		return null;
	}
	
	public static IList GetAllEndedTournaments()
	{
		return endedTournaments;
	}
	
	///////////////////////////////////////////
	///    ENDED TOURNAMENT
	///////////////////////////////////////////
	
	public static bool PlayedLastEndedTournamentOpen()
	{
		return PlayedEndedTournamentOpen(lastEndedTournament);
	}
	
	public static int GetLastEndedTournamentPoints()
	{
		return GetEndedTournamentPoints(lastEndedTournament);
	}
	
	public static int GetLastEndedTournamentWinnerPoints()
	{
		return GetEndedTournamentWinnerPoints(lastEndedTournament);
	}
	
	public static string GetLastEndedTournamentName() {
		return GetEndedTournamentName(lastEndedTournament);
	}
	
	public static string GetLastEndedTournamentEnd() {
		return GetEndedTournamentEnd(lastEndedTournament);
	}
	
	//////////////////////////////////////////
	///   NORMAL TOURNAMENT
	//////////////////////////////////////////

	public static bool IsTournamentOpen(IDictionary t) {
		if (t != null)
		{
			// Open needs both the ctOpen flag and a positive time left, so a tournament past its
			// end date reports closed even when flagged.
			return (t["ctOpen"] != null && (string)t["ctOpen"] == "1" && GetTournamentTimeleftSeconds(t) > 0);
		}
		return false;
	}
	
	public static bool IsPlayingTournament(IDictionary t) {
		if (t != null)
		{
			return ((string)t["ctPlaying"] == "1");
		}
		return false;
	}
	
	public static string GetTournamentName(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctName"];
		}
		return null;
	}
	
	public static string GetTournamentDescription(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctDesc"];
		}
		return null;
	}
	
	
	
	public static string GetTournamentCompeteTitle(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctCTitle"];
		}
		return null;
	}
	
	public static string GetTournamentStart(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctStartdate"];
		}
		return null;
	}
	
	public static string GetTournamentEnd(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctEnddate"];
		}
		return null;
	}
	
	/// <summary>
	/// Formats with the tournament's own ctTFormat, using {0} days, {1} hours, {2} minutes and {3}
	/// seconds as components of the remaining span. For example, "{0}d {1}h" with 1 day 2 h 30 m
	/// left gives "1d 2h".
	/// </summary>
	public static string GetTournamentTimeleftWithFormat(IDictionary t) {
		DateTime end = DateTime.Parse((string)t["ctEnddate"]);
		
		TimeSpan tleft = end.Subtract(DateTime.Now).Add(localTimeDiff);
		
		return String.Format((string)t["ctTFormat"],tleft.Days,tleft.Hours,tleft.Minutes,tleft.Seconds);
	}
	
	/// <summary>
	/// Picks the largest unit whose component is positive and prints the total in that unit to one
	/// decimal. For example, 1 day 12 h gives "1.5 days left" and 45 minutes gives "45.0 minutes
	/// left". Once the end has passed, every component is zero or negative, so the seconds line
	/// prints a negative count.
	/// </summary>
	public static string GetTournamentTimeleftMinFormat(IDictionary t) {
		DateTime end = DateTime.Parse((string)t["ctEnddate"]);
		
		TimeSpan tleft = end.Subtract(DateTime.Now).Add(localTimeDiff);
		
		if (tleft.Days > 0)
		{
			return String.Format("{0:N1} days left",tleft.TotalDays);
		}
		else if (tleft.Hours > 0)
		{
			return String.Format("{0:N1} hours left",tleft.TotalHours);
		}
		else if (tleft.Minutes > 0)
		{
			return String.Format("{0:N1} minutes left",tleft.TotalMinutes);
		}
		else 
		{
			return String.Format("{0:N1} seconds left",tleft.TotalSeconds);
		}
	}
	
	/// <summary>
	/// Unlike the field getters, the time methods do no null check: t and its ctEnddate must be
	/// present and parseable.
	/// </summary>
	public static double GetTournamentTimeleftSeconds(IDictionary t) {
		DateTime end = DateTime.Parse((string)t["ctEnddate"]);
		
		TimeSpan tleft = end.Subtract(DateTime.Now).Add(localTimeDiff);
		
		return tleft.TotalSeconds;
	}
	
	public static TimeSpan GetTournamentTimeleft(IDictionary t) {
		DateTime end = DateTime.Parse((string)t["ctEnddate"]);
		
		return end.Subtract(DateTime.Now).Add(localTimeDiff);
	}
	
	public static string GetTournamentTimeFormat(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctTFormat"];
		}
		return null;
	}
	
	public static string GetTournamentImage(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctImg"];
		}
		return null;
	}
	
	public static string GetTournamentID(IDictionary t) {
		if (t != null)
		{
			return (string)t["ctID"];
		}
		return null;
	}
	
	public static int GetTournamentUserPoints(IDictionary t) {
		if (t != null)
		{
			return int.Parse((string)t["ctUserPoints"]);
		}
		return 0;
	}

	/// <summary>
	/// An unknown ID changes neither the selection nor the saved PlayerPrefs entry.
	/// </summary>
	public static void SetCurrentTournament(string tid) {
		IDictionary t = GetTournamentByID(tid);
		if (t != null)
		{
			PlayerPrefs.SetString("ntCurrentTournament",tid);
			currentTournament = t;
		}
	}

	public static string GetLocalLastPlayedTournamentID() {
		// PlayerPrefs.GetString returns the empty string when no ID has been saved.
		return PlayerPrefs.GetString("ntCurrentTournament");
	}

	public static bool IsCurrentTournamentOpen() {
		return IsTournamentOpen(currentTournament);
	}
	
	public static bool IsPlayingCurrentTournament() {
		return IsPlayingTournament(currentTournament);
	}
	
	public static string GetCurrentTournamentName() {
		return GetTournamentName(currentTournament);
	}
	
	public static string GetCurrentTournamentDescription() {
		return GetTournamentDescription(currentTournament);
	}
	
	public static string GetCurrentTournamentCompeteTitle() {
		return GetTournamentCompeteTitle(currentTournament);
	}
	
	public static string GetCurrentTournamentStart() {
		return GetTournamentStart(currentTournament);
	}
	
	public static string GetCurrentTournamentEnd() {
		return GetTournamentEnd(currentTournament);
	}
	
	public static TimeSpan GetCurrentTournamentTimeleft() {
		return GetTournamentTimeleft(currentTournament);
	}
	
	public static string GetCurrentTournamentTimeleftWithFormat() {
		// Only an empty ctTFormat falls back to the automatic unit text.
		if (GetTournamentTimeFormat(currentTournament) != string.Empty)
		{
			return GetTournamentTimeleftWithFormat(currentTournament);
		}
		return GetTournamentTimeleftMinFormat(currentTournament);
	}
	
	public static double GetCurrentTournamentTimeleftSeconds() {
		return GetTournamentTimeleftSeconds(currentTournament);
	}

    public static string GetCurrentTournamentTimeleftMinFormat() {
		return GetTournamentTimeleftMinFormat(currentTournament);
	}
	
	public static string GetCurrentTournamentImage() {
		return GetTournamentImage(currentTournament);
	}
	
	public static string GetCurrentTournamentID() {
		return GetTournamentID(currentTournament);
	}
	
	public static int GetCurrentTournamentUserPoints() {
		return GetTournamentUserPoints(currentTournament);
	}
	
	public static IDictionary GetCurrentTournament() {
		return currentTournament;
	}
	
	/// <summary>
	/// A linear search that returns the first entry whose ctID equals tId. Returns null when no
	/// list is stored or nothing matches.
	/// </summary>
	public static IDictionary GetTournamentByID(string tId) {
		if (tournaments != null)
		{
			for (int i = 0; i < tournaments.Count; i++)
			{
				if ((string)(tournaments[i] as IDictionary)["ctID"] == tId)
				{
					return (tournaments[i] as IDictionary);
				}
			}
		}
		return null;
	}
	
	public static IList GetTournaments() {
		return tournaments;
	}
}
