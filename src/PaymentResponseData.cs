/*
 * Data holder for a payment response: a success code, status, a bool referal, an error message,
 * and the same ref_code, fb_link, blacklist and per-device fields as the check-user response.
 */
using UnityEngine;

public class PaymentResponseData {
	public int success { get; set; }
	public string error_message { get; set; }
	public bool referal { get; set; }
	public int blacklist { get; set; }
	public string fb_link { get; set; }

	public string status { get; set; }
	public string ref_code { get; set; }
	public int tickets_remaining_device { get; set; }
	public int time_remaining_device { get; set; }
}
