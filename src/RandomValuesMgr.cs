/*
 * Start sends one GET for the prize table. The BestHTTP callback parses the reply by hand, and
 * only a reply with success 1 and at least one value replaces the spec, sets Success and pushes
 * the table to UIPrizes. Every other outcome sets Failed and logs, leaving any earlier spec in
 * place. GetRandomValue draws from whatever spec is held and returns 0 until one arrives.
 */
using UnityEngine;
using BestHTTP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

/// <summary>
/// Fetches the prize table once at start and draws prizes from it by their chances.
/// </summary>
public class RandomValuesMgr : MonoBehaviour
{
	public static readonly ObscuredString RandomValuesURL = Const.FaasURI + "RandomValues";

	public static RandomValuesMgr Instance = null;

	private ConnectionStatus status = ConnectionStatus.Offline;
	public ConnectionStatus Status
	{
		get { return status; }
	}
	private RandomValuesSpec spec;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		GetValues();
	}

	public bool IsValuesOK()
	{
		return status == ConnectionStatus.Success;
	}

	/// <summary>
	/// Draws a prize: each value's chance is its p; a draw past the table's total gives the last.
	/// </summary>
	public int GetRandomValue()
	{
		// With no table or an empty one, the prize is 0.
		if (spec == null || spec.values == null || spec.values.Count == 0)
			return 0;

		// Unity's float Range includes both ends, so rnd can be exactly 1. Example: with chances
		// 0.30 and 0.25, a draw of 0.42 passes the first value at a cumulative 0.30 and picks the
		// second at 0.55.
		float rnd = UnityEngine.Random.Range(0f, 1f);
		double cumulative = 0;
		for (int i = 0; i < spec.values.Count; i++)
		{
			cumulative += spec.values[i].p;
			if (rnd < cumulative)
				return spec.values[i].r;
		}
		// Reached when rnd is not below the total of all p, such as a draw of 1 or chances that
		// sum to less than 1. The last value then takes the remainder.
		return spec.values[spec.values.Count - 1].r;
	}

	#region Request
	private void GetValues()
	{
		string url = RandomValuesURL + "?game_id=" + Const.Game_ID;
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, delegate(HTTPRequest req, HTTPResponse resp)
		{
			switch (req.State)
			{
				case HTTPRequestStates.Finished:
					if (resp.IsSuccess)
					{
						RandomValuesSpec newSpec = null;
						try
						{
							// Malformed JSON throws here. The reply is then reported as a parse
							// error, and break leaves the switch without touching the spec.
							newSpec = Parse(resp.DataAsText);
						}
						catch (Exception e)
						{
							OnValuesFailed("parse error. " + e.Message);
							break;
						}
						// A reply without "success" reads as 0 and goes to the failure path, whose
						// message is then empty.
						if (newSpec.success == 1 && newSpec.values.Count > 0)
							OnValuesSuccess(newSpec);
						else
							OnValuesFailed(newSpec.error_message);
					}
					else
					{
						OnValuesFailed("Random Values Failed. " + resp.Message);
					}
					break;
				case HTTPRequestStates.Error:
					// Each state other than Finished reports the request's exception message when
					// there is one, or a fixed label otherwise.
					OnValuesFailed(req.Exception != null ? req.Exception.Message : "Connection Error");
					break;
				case HTTPRequestStates.Aborted:
					OnValuesFailed(req.Exception != null ? req.Exception.Message : "Connection Aborted");
					break;
				case HTTPRequestStates.ConnectionTimedOut:
					OnValuesFailed(req.Exception != null ? req.Exception.Message : "Connection Timed Out");
					break;
				case HTTPRequestStates.TimedOut:
					OnValuesFailed(req.Exception != null ? req.Exception.Message : "Timed Out");
					break;
			}
		});

		// The custom verifier is set together with UseAlternateSSL, BestHTTP's own TLS stack,
		// which is the one that consults it.
		request.CustomCertificateVerifyer = new CustomVerifier();
		request.UseAlternateSSL = true;
		request.Send();
		status = ConnectionStatus.InProgress;
	}

	private void OnValuesSuccess(RandomValuesSpec newSpec)
	{
		spec = newSpec;
		status = ConnectionStatus.Success;
		UIPrizes.Instance.UpdatePrizes(spec);
		Analytics.Log(AnalyticEvents.OnGetValues_Success, "name:" + spec.name, "values:" + spec.values.Count);
	}

	private void OnValuesFailed(string errorMsg)
	{
		status = ConnectionStatus.Failed;
		Analytics.Log(AnalyticEvents.OnGetValues_Fail, "error:" + errorMsg);
	}
	#endregion

	#region Parsing
	/// <summary>
	/// Filled by hand: the spec's Obscured properties are not types LitJson maps.
	/// </summary>
	private static RandomValuesSpec Parse(string text)
	{
		JsonData json = JsonMapper.ToObject(text);
		RandomValuesSpec result = new RandomValuesSpec();
		result.success = (int)Number(json, "success");
		result.error_message = Text(json, "error_message");
		result.name = Text(json, "name");
		result.type = Text(json, "type");
		result.currency = Text(json, "currency");
		result.values = new List<ValueData>();
		// An absent, null or non-array "values" leaves the list empty, which the callback treats
		// as a failed reply.
		if (Has(json, "values") && json["values"] != null && json["values"].IsArray)
		{
			foreach (JsonData item in json["values"])
			{
				ValueData value = new ValueData();
				value.p = Number(item, "p");
				value.v = Text(item, "v");
				// r is truncated toward zero, so 12.9 becomes 12.
				value.r = (int)Number(item, "r");
				result.values.Add(value);
			}
		}
		return result;
	}

	private static bool Has(JsonData json, string key)
	{
		// Key presence is tested through IDictionary so a missing key never reaches LitJson's
		// indexer, which throws for it.
		return json != null && json.IsObject && ((IDictionary)json).Contains(key);
	}

	private static string Text(JsonData json, string key)
	{
		return Has(json, key) && json[key] != null ? json[key].ToString() : string.Empty;
	}

	private static double Number(JsonData json, string key)
	{
		if (!Has(json, key) || json[key] == null)
			return 0;
		JsonData d = json[key];
		// Numbers may arrive as double, int, long or text. Text such as "0.25" parses with the
		// invariant culture to 0.25; anything unparsable, a boolean included, gives 0.
		if (d.IsDouble) return (double)d;
		if (d.IsInt) return (int)d;
		if (d.IsLong) return (long)d;
		double parsed;
		return double.TryParse(d.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
	}
	#endregion
}
