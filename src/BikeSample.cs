using System.Globalization;

/// <summary>
/// One recorded pose: body (x, y, z angle), front wheel (x1, y1, z1) and back wheel (x2, y2, z2)
/// at race time t. The text form is the ten numbers joined by commas.
/// </summary>
public class BikeSample
{
    public float x, y, z;
    public float x1, y1, z1;
    public float x2, y2, z2;
    public float t;

    public BikeSample()
    {
    }

    public BikeSample(string s)
    {
        string[] v = s.Split(',');
        x = Parse(v[0]);
        y = Parse(v[1]);
        z = Parse(v[2]);
        x1 = Parse(v[3]);
        y1 = Parse(v[4]);
        z1 = Parse(v[5]);
        x2 = Parse(v[6]);
        y2 = Parse(v[7]);
        z2 = Parse(v[8]);
        t = Parse(v[9]);
    }

    static float Parse(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        float[] v = { x, y, z, x1, y1, z1, x2, y2, z2, t };
        string[] s = new string[v.Length];
        for (int i = 0; i < v.Length; i++)
        {
            s[i] = v[i].ToString("0.###", CultureInfo.InvariantCulture);
        }
        return string.Join(",", s);
    }
}
