/*
 * Holds public notification settings for timing, count and text key prefix; the class has no
 * methods.
 */
using UnityEngine;


public class Notifications : MonoBehaviour
{
	private string actionText;
	public int firstNotificationIntervalInHours = 48;
	public int secondNotificationIntervalInHours = 120;
	public string notificationTextKeyPrefix = "notif_";
	public int numberOfNotifications = 3;
	
}
