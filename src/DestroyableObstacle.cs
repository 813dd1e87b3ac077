/*
 * Tracks hit points for an obstacle and changes which child group is shown as damage builds up.
 * stageList is read as ordered by ascending threshold fraction, with index 0 as the destroyed look
 * and the last entry as the intact look. GroupThresold.CompareTo orders entries the same way.
 * Reset runs on every enable, restoring full hit points and showing only the last group. GetHit
 * subtracts damage and then recomputes which group is active.
 */
using System;
using UnityEngine;

public class DestroyableObstacle : MonoBehaviour, IObstacle
{
    [Serializable]
    public class GroupThresold : IComparable<GroupThresold>
    {
        public string name;
        public GameObject group;
        public float thresholdPercentage;

        public GroupThresold()
        {
        }

        public GroupThresold(string name, float damage)
        {
            this.name = name;
            this.thresholdPercentage = damage;
        }

        public int CompareTo(GroupThresold other)
        {
            // Uses the sign of the difference, so equal thresholds return 0 and ascending order
            // results.
            if (thresholdPercentage - other.thresholdPercentage > 0f)
            {
                return 1;
            }
            if (thresholdPercentage - other.thresholdPercentage < 0f)
            {
                return -1;
            }
            return 0;
        }
    }

    public GroupThresold[] stageList;

    private float actualHitPoints;

    public float hitPoints = 100f;

    public bool canBeDestroyed = true;

    public InsideObjectTypes.ObstacleType GetType()
    {
        return InsideObjectTypes.ObstacleType.DESTROYABLE;
    }

    public void OnEnable()
    {
        this.Reset();
    }

    public void GetHit(float damage)
    {
        if (this.canBeDestroyed)
        {
            // Hit points are not clamped, so a ratio below 0 still selects stage 0 below.
            this.actualHitPoints -= damage;
            this.UpdateVisualStatus();
        }
    }

    private void UpdateVisualStatus()
    {
        float num = this.actualHitPoints / this.hitPoints;
        // Walks from the top stage down to index 1, enabling stage i only when the health ratio
        // lies in (threshold[i-1], threshold[i]]. Example: thresholds 0, 0.5 and 1 with hitPoints
        // 100; after 60 damage the ratio is 0.4, so stage 1 shows and stage 2 hides.
        for (int i = this.stageList.Length - 1; i > 0; i--)
        {
            if (num <= this.stageList[i].thresholdPercentage && num > this.stageList[i - 1].thresholdPercentage)
            {
                if (this.stageList[i].group != null)
                {
                    this.stageList[i].group.SetActive(true);
                }
            }
            else if (this.stageList[i].group != null)
            {
                this.stageList[i].group.SetActive(false);
            }
        }
        // Stage 0 has no lower neighbour, so it is switched on only at zero or negative hit points
        // and is never switched off here.
        if (num <= 0f && this.stageList.Length > 0 && this.stageList[0].group != null)
        {
            this.stageList[0].group.SetActive(true);
        }
    }

    public void Reset()
    {
        this.actualHitPoints = this.hitPoints;
        // Visibility changes only when the last entry and its group exist; otherwise only hit
        // points are restored.
        if (this.stageList != null && this.stageList.Length > 0 && this.stageList[this.stageList.Length - 1] != null && this.stageList[this.stageList.Length - 1].group != null)
        {
            if (this.stageList[this.stageList.Length - 1].group != null)
            {
                this.stageList[this.stageList.Length - 1].group.SetActive(true);
            }
            for (int i = this.stageList.Length - 2; i > -1; i--)
            {
                if (this.stageList[i].group != null)
                {
                    this.stageList[i].group.SetActive(false);
                }
            }
        }
    }
}
