using UnityEngine;

/// <summary>
/// Rides a stored run of the stage as a ghost bike that follows the record's samples.
/// </summary>
public class RecordPlayer
{
    StageRecord record;
    Transform bodyTFM;
    Transform frontWheelTFM;
    Transform backWheelTFM;

    /// <summary>
    /// True once Init has placed a ghost: the record has samples and a known bike.
    /// </summary>
    public bool IsValid
    {
        get;
        private set;
    }

    public void Init(string text, Transform startPoint)
    {
        record = new StageRecord(text);
        StoreRow row = TableManager.StoreTable.GetRow(record.bikeId);
        if (record.samples.Count == 0 || row == null)
        {
            return;
        }
        GameObject ghost = Object.Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", row.Prefab)));
        ghost.transform.SetParent(startPoint);
        // The ghost's onFinish stays null and its engine is never started.
        BikeController ctrl = ghost.GetComponent<BikeController>();
        bodyTFM = ctrl.bodyTFM;
        frontWheelTFM = ctrl.frontWheelTFM;
        backWheelTFM = ctrl.backWheelTFM;
        IsValid = true;
    }

    /// <summary>
    /// Places the ghost at race time t, just behind the player's body.
    /// </summary>
    public void Play(float t, Transform playerBody)
    {
        BikeSample s = record.GetSample(t);
        float z = playerBody.position.z + 0.01f;
        bodyTFM.position = new Vector3(s.x, s.y, z);
        bodyTFM.eulerAngles = new Vector3(0, 0, s.z);
        frontWheelTFM.position = new Vector3(s.x1, s.y1, z);
        frontWheelTFM.eulerAngles = new Vector3(0, 0, s.z1);
        backWheelTFM.position = new Vector3(s.x2, s.y2, z);
        backWheelTFM.eulerAngles = new Vector3(0, 0, s.z2);
    }
}
