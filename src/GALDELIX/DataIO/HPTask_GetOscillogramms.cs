using System.Collections.Generic; 
namespace GALDELIX.DataIO{
	//Задача чтения осциллограмм
	internal abstract class HPTask_GetOscillogramms:HighPriorityTask{
		//индексы каскада и триггера
		public int CascadeIndex ;
		/// <summary>
		/// Passed unchanged to derived tasks, which decide how the device interprets them.
		/// </summary>
		public int TriggerIndex ;
		
		//флаг измерений, которые надо считать
		public readonly uint ChannelsFlags ;

		//результирующие точки
		public float [,] OscillPointsY ;
		/// <summary>
		/// X values shared by all channels in OscillPointsY; the unit is given by XScaleMeasUnit.
		/// </summary>
		public float [] OscillPointsX ;
		
		//маркеры, должны быть видны на осциллограмме ( Num , Value)
		public List<KeyValuePair<string,float>> Markers ;

		//горизонтальные маркеры (subName , value)
		public List<KeyValuePair<string,float>> HorisontalMarkers ;
		
		/// <summary>
		/// NaN until a derived task sets the range, so callers must check for NaN before scaling.
		/// </summary>
		protected double m_MinValue_Y =double.NaN ;
		public double MinValue_Y { get{return m_MinValue_Y ;} }
		protected double m_MaxValue_Y =double.NaN ;
		public double MaxValue_Y { get{return m_MaxValue_Y ;} }

		public string XScaleMeasUnit ="сек";
		public string Description="";

		/// <summary>
		/// Both marker lists start out empty rather than null, so derived tasks can add to them
		/// directly.
		/// </summary>
		protected HPTask_GetOscillogramms(SlaveDevice_v3 _TaskSource,int cascadeIndex,int triggerIndex,uint _channelsFlags,TransactionBeginEventDLG trBeginCallback,TransactionDoneEventDLG trDoneCallback,object tag):base(_TaskSource, tag,trBeginCallback ,trDoneCallback ){
			CascadeIndex =cascadeIndex ;
			TriggerIndex =triggerIndex ;
			ChannelsFlags =_channelsFlags ;
			Markers=new List<KeyValuePair<string,float>>()  ;
			HorisontalMarkers =new List<KeyValuePair<string,float>>() ;
		}
	}
}
