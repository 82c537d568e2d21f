/*
 * Types for a JSON reply describing random values: success flag, error message, name, type and
 * currency, plus a list of entries each holding p, v and r.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public struct ValueData
{
    public ObscuredDouble p { get; set; }
    public ObscuredString v { get; set; }
    public ObscuredInt r { get; set; }
}

public class RandomValuesSpec
{
    public ObscuredInt success { get; set; }
    public ObscuredString error_message { get; set; }
    public ObscuredString name { get; set; }
    public ObscuredString type { get; set; }
    public ObscuredString currency { get; set; }
    public List<ValueData> values { get; set; }
}
