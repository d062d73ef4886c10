// Stand-in for Unity's Slider: a value kept within minValue..maxValue (whole numbers if set); a change fires
// onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();
		float min;
		float max = 1;
		bool whole;
		float value_;

		public float minValue
		{
			get { return min; }
			set { min = value; set(value_); }
		}

		public float maxValue
		{
			get { return max; }
			set { max = value; set(value_); }
		}

		public bool wholeNumbers
		{
			get { return whole; }
			set { whole = value; set(value_); }
		}

		public virtual float value
		{
			get { return value_; }
			set { set(value); }
		}

		void set(float input)
		{
			float v = input < min ? min : input > max ? max : input;
			if (whole) {
				v = (float)Math.Round(v);
			}
			if (v == value_) {
				return;
			}
			value_ = v;
			onValueChanged.Invoke(v);
		}
	}
}
