/*
 * Plain data holder for a check-user response: ref_code, fb_link, per-device ticket and time
 * counts, an integer blacklist value and an error message.
 */
using UnityEngine;

public class CheckUserResponseData {
	public string ref_code { get; set; }
	public string fb_link { get; set; }
	public int tickets_remaining_device { get; set; }
	public int time_remaining_device { get; set; }
	public int blacklist { get; set; }
	public string error_message { get; set; }
}
