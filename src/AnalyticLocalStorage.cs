/*
 * Stores analytics event queues on disk as numbered JSON pages until a user ID is available, then
 * sends and deletes them. Init loads the stored page count and subscribes GotUserID to the
 * settings-updated event, so Init must run before SaveEvents or new pages are numbered from 0.
 * Each SaveEvents writes the next page and persists the count. GotUserID sends every page, then
 * resets the count.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AnalyticLocalStorage {
	private const string PREFS_KEY = "num_analytics_pages";
	private const string SAVE_FILE = "cached_analytics_";
	private int m_numPages;

	public void Init()
	{
		m_numPages = PlayerPrefs.GetInt(PREFS_KEY, 0);
		Evrario.Utils.EvrarioEvents.GameSettingsUpdated += GotUserID;
	}

	public void SaveEvents(ArrayList eventQueue)
	{
		string eventQueueStr = JSON.JsonEncode(eventQueue);
		string filePath = Path.Combine(Application.persistentDataPath, SAVE_FILE + m_numPages);
		File.WriteAllText(filePath, eventQueueStr);
		// With pages 0 and 1 saved, this write used page 2 and the count becomes 3.
		m_numPages++;
		PlayerPrefs.SetInt(PREFS_KEY, m_numPages);
	}

	public void GotUserID()
	{
		for(int i = 0; i < m_numPages; i++)
		{
			string filePath = Path.Combine(Application.persistentDataPath, SAVE_FILE + i);
			if(File.Exists(filePath))
			{
				string eventQueueStr = File.ReadAllText(filePath);
				ArrayList eventQueue = JSON.JsonDecode(eventQueueStr) as ArrayList;
				var additionalOptions = new EvrarioRequests.EvrarioAnalytics.AnalyticsOptions(new ArrayList(eventQueue));
				EvrarioRequests.EvrarioAnalytics.Send(additionalOptions);  
				File.Delete(filePath);
			}
		}
		// The count is reset even for page numbers whose files were missing.
		PlayerPrefs.SetInt(PREFS_KEY, 0);
		m_numPages = 0;
	}
}
