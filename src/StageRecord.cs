/*
 * Holds one run's recording as a bike id, a total and a list of samples, and turns it to and from
 * a string of the form id#total#sample;sample;... Samples are appended with AddSample while
 * recording and read back by GetSample, which interpolates between the two samples around a
 * requested time and so expects samples in ascending t. The parsing constructor and ToString
 * mirror each other, with BikeSample handling each sample's own text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 存储一局的录像数据
/// </summary>
public class StageRecord
{
    public int bikeId;
    public double total;
    public List<BikeSample> samples;

    private BikeSample last;
    /// <summary>
    /// 创建空的录像
    /// </summary>
    public StageRecord()
    {
        bikeId = 0;
        total = 0;
        samples = new List<BikeSample>();
    }

    /// <summary>
    /// 从存储的字符串格式中解析出录像数据
    /// </summary>
    /// <param name="s"></param>
    public StageRecord(string s)
    {
        bikeId = 0;
        total = 0;
        samples = new List<BikeSample>();

        // Fewer than three '#'-separated parts leaves the record empty; a record with no samples
        // still reaches three parts because ToString writes the trailing '#'.
        string[] units = s.Split('#');
        if (units.Length < 3)
            return;

        bikeId = int.Parse(units[0]);
        // total is parsed as float and then widened to double, so any precision beyond float is
        // lost on reload.
        total = float.Parse(units[1]);

        string[] points = units[2].Split(';');
        for (int i = 0; i < points.Length; i++)
        {
            // Skips the empty piece left after the trailing ';' that ToString writes.
            if (points[i].Length > 0)
                samples.Add(new BikeSample(points[i]));
        }
    }

    /// <summary>
    /// 新增录像样本
    /// </summary>
    /// <param name="sample"></param>
    public void AddSample(BikeSample sample)
    {
        samples.Add(sample);

        if (last != null && last.x > sample.x)
        {
            Debug.Log("aaaa");
        }

        last = sample;
    }

    /// <summary>
    /// 根据时间获取样本
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public BikeSample GetSample(float t)
    {
        if (samples.Count == 0)
            return null;

        // Times at or before zero return the stored first sample itself, not an interpolated copy.
        if (t <= 0)
        {
            return samples[0];
        }

        for (int i = 0, imax = samples.Count - 1; i < imax; i++)
        {
            if (t >= samples[i].t && t < samples[i + 1].t)
            {
                // Example: samples at t=1 (x=0) and t=3 (x=10) with t=2 give pct 0.5 and x=5; the
                // z angles use LerpAngle to take the shorter way round, and samples sharing one t
                // never match the half-open test, so no division by zero.
                float pct = (t - samples[i].t) / (samples[i + 1].t - samples[i].t);
                return new BikeSample()
                {
                    x = Mathf.Lerp(samples[i].x, samples[i + 1].x, pct),
                    y = Mathf.Lerp(samples[i].y, samples[i + 1].y, pct),
                    z = Mathf.LerpAngle(samples[i].z, samples[i + 1].z, pct),

                    x1 = Mathf.Lerp(samples[i].x1, samples[i + 1].x1, pct),
                    y1 = Mathf.Lerp(samples[i].y1, samples[i + 1].y1, pct),
                    z1 = Mathf.LerpAngle(samples[i].z1, samples[i + 1].z1, pct),

                    x2 = Mathf.Lerp(samples[i].x2, samples[i + 1].x2, pct),
                    y2 = Mathf.Lerp(samples[i].y2, samples[i + 1].y2, pct),
                    z2 = Mathf.LerpAngle(samples[i].z2, samples[i + 1].z2, pct),

                    t = t
                };
            }
        }
        // Reached when t is at or past the last sample's time, when only one sample exists, or
        // when t lies before the first sample's time.
        return samples[samples.Count - 1];
    }

    public override string ToString()
    {
        StringBuilder s = new StringBuilder();
        s.Append(bikeId).Append("#");
        s.Append(total).Append("#");
        for (int i = 0, imax = samples.Count; i < imax; i++)
        {
            s.Append(samples[i].ToString()).Append(";");
        }
        return s.ToString();
    }
}
