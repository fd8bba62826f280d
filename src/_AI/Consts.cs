namespace _AI
{
	public class Consts
	{
		/// <summary>
		/// Values of ActorController.Job (CProto.CONSTANT.JOB_*).
		/// </summary>
		public enum E_JOB
		{
			Tank = 1,
			Caster = 2,
			GeLongHui = 4,
			LaiGuan = 6,
			Yaozu = 8,
		}
	}
}
