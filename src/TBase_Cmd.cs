/// <summary>
/// Base of every request and reply command: the service id and the job id travel with the fields of
/// the derived command in the same JSON object.
/// </summary>
public class TBase_Cmd
{
	public string Cmd_Id;
	public string Job_Id;

	public TBase_Cmd(string _cmd_id, string _job_id)
	{
		Cmd_Id = _cmd_id;
		Job_Id = _job_id;
	}
}
