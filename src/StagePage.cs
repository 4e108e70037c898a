/*
 * Page template holding a fixed set of cells; StagePanel clones it when one genre needs more cells
 * than the page holds.
 */
using UnityEngine;

public class StagePage : MonoBehaviour
{
    public StageCell[] cells;
}
