using System;

/// <summary>
/// The quest the last server answer reported as cleared, with its reward; QM_Index 0 means none is
/// waiting to be shown.
/// </summary>
public struct CompleteQuestData
{
	public Int16 QM_Index;
	public int QM_RewardKind;
	public int QM_RewardCount;
}
