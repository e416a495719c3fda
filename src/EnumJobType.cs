/// <summary>
/// Job (class) kinds as the server sends them in "Job_voc", 1 to 6 like Define.JobClass; each
/// picks its CHARJOB_0n icon.
/// </summary>
public enum EnumJobType
{
	JOB_ONEHAND = 1,
	JOB_TWOHAND,
	JOB_BOW,
	JOB_STAFF,
	JOB_ADV_STAFF,
	JOB_ADV_SWORD,
}
