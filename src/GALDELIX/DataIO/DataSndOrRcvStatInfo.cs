/*
 * Accumulates transfer statistics: AddPart counts parts and tracks the minimum, maximum and total
 * delay, while the remaining counters are assigned through the public fields.
 */
namespace GALDELIX.DataIO
{
	internal class DataSndOrRcvStatInfo
	{
		public int NBytes;
		public double OperationTime;
		public int Parts;
		public double MinimumP2Pdelay;
		public double MaximumP2Pdelay;
		public double SumP2Pdelay;
		public double DoneTimeout;

		public DataSndOrRcvStatInfo()
		{
			this.NBytes = 0;
			this.OperationTime = 0;
			this.Parts = 0;
			this.MinimumP2Pdelay = 0;
			this.MaximumP2Pdelay = 0;
			this.SumP2Pdelay = 0;
			this.DoneTimeout = 0;
		}

		internal void AddPart(int partSize, double totalMilliseconds)
		{
			this.Parts++;
			if (totalMilliseconds > 0)
			{
				// Zero means no minimum has been recorded yet, so non-positive delays are only
				// counted as parts. Delays of 5 ms then 3 ms give minimum 3, maximum 5 and sum 8.
				if (MinimumP2Pdelay == 0 || MinimumP2Pdelay > totalMilliseconds)
					MinimumP2Pdelay = totalMilliseconds;
				if (MaximumP2Pdelay < totalMilliseconds)
					MaximumP2Pdelay = totalMilliseconds;
				this.SumP2Pdelay += totalMilliseconds;
			}
		}

		public override string ToString()
		{
			return string.Format("NBytes={0}; OperationTime={1}; Parts={2}; SumP2Pdelay={3}; DoneTimeout={4}", NBytes, OperationTime, Parts, SumP2Pdelay, DoneTimeout);
		}
	}
}
