using UnityEngine;
public class DataAssociation {
	public short MapNo;
	public int Sieze;
}
/// <summary>
/// 왕국 연합 전장에서 현재 왕국의 누계 점수 정보	
/// </summary>
public struct currentAssociation{
	public int MyScore;
	public int kingdomScore;
	public int hunterScore;
	public int devilScore;
	public byte sizes;
	public bool able;
	
	/// <summary>
	/// Arguments go in field order: own, kingdom, hunter and devil scores, then sizes and able.
	/// </summary>
	public currentAssociation(int n1,int n2,int n3,int n4,byte b1,bool b){
		this.MyScore = n1;
		this.kingdomScore = n2;
		this.hunterScore = n3;
		this.devilScore = n4;
		this.sizes = b1;
		this.able = b;
	}
	
}

/// <summary>
/// 왕국 연합 전장에서 자신의 정보를 보여주는 구조체
/// </summary>
public struct AssociationReward{
	public int exp;
	public int gold;
	public int score;
	public AssociationReward(int p1,int p2,int p3){
		this.exp = p1;
		this.gold = p2;
		this.score = p3;
	}
}

/// <summary>
/// 왕국연합전징 랭킹 구조체
/// </summary>
public struct AssociationRank{
	public int rank;
	public int point;
	public string id;
	public int type;
	/// <summary>
	/// The argument order differs from the field order: rank, point, id, then type.
	/// </summary>
	public AssociationRank(int p1,int p2,string s1,int p3){
		this.rank = p1;
		this.id = s1;
		this.point = p2;
		this.type = p3;
	}
}
