/*
 * Stores a sensor's error limits, serialized with protobuf: segment boundary temperatures plus one
 * error string per segment. It also decides whether a measured error passes. CheckPassed finds the
 * segment that holds the reference temperature and asks ConvertErrorStrToError to split that
 * segment's string into a fixed part and a part scaled by |t|. The allowed limit is then fix +
 * tolerance·|t|.
 */
using System;
using ProtoBuf;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.Config
{
	[ProtoContract]
	public class TestErrorDataInfo
	{
		[ProtoMember(1)]
		public TestSensorType SensorType
		{
			get
			{
				return this._sensorType;
			}
			set
			{
				this._sensorType = value;
			}
		}

		[ProtoMember(2)]
		public string Level
		{
			get
			{
				return this._level;
			}
			set
			{
				this._level = value;
			}
		}

		[ProtoMember(3)]
		public string Mark
		{
			get
			{
				return this._mark;
			}
			set
			{
				this._mark = value;
			}
		}

		[ProtoMember(4)]
		public double[] SegmentPoints
		{
			get
			{
				return this._segmentPoints;
			}
			set
			{
				this._segmentPoints = value;
			}
		}

		[ProtoMember(5)]
		public string[] SegmentErrorStrs
		{
			get
			{
				return this._segmentErrorStrs;
			}
			set
			{
				this._segmentErrorStrs = value;
			}
		}

		public TestErrorDataInfo()
		{
		}

		internal TestErrorDataInfo(DITErrorDataInfo diInfo)
		{
			this.Mark = diInfo.Mark;
			this.Level = diInfo.Level;
			this.SegmentPoints = diInfo.SegmentPoints;
			this.SegmentErrorStrs = diInfo.SegmentErrorStrs;
		}

		/// <summary>
		/// Passes only when |indication| is strictly below |fix + tolerance·|tempRef||. Below the
		/// first point, segment 0 applies. Above the last point, the last segment applies. Example:
		/// with points {0, 100} and the string "± (0.15+0.002*|t|) °C", a tempRef of 50 gives a
		/// limit of 0.15 + 0.1 = 0.25, so 0.2 passes and 0.25 fails. An empty point list returns
		/// false. So does a single point when tempRef is at or above it.
		/// </summary>
		public bool CheckPassed(double tempRef, double indication)
		{
			if (this.SegmentPoints.Length > 0 && tempRef < this.SegmentPoints[0])
			{
				double num;
				double num2;
				TestErrorDataInfo.ConvertErrorStrToError(this.SegmentErrorStrs[0], out num, out num2);
				double num3 = num + num2 * Math.Abs(tempRef);
				return Math.Abs(indication) < Math.Abs(num3);
			}
			if (this.SegmentPoints.Length > 1 && tempRef > this.SegmentPoints[this.SegmentPoints.Length - 1])
			{
				double num;
				double num2;
				// Index Length−2 is the last segment string, because n points bound n−1 segments.
				TestErrorDataInfo.ConvertErrorStrToError(this.SegmentErrorStrs[this.SegmentPoints.Length - 2], out num, out num2);
				double num3 = num + num2 * Math.Abs(tempRef);
				return Math.Abs(indication) < Math.Abs(num3);
			}
			// Ranges are closed at both ends, so the first matching segment wins, and a shared
			// boundary belongs to the lower segment.
			for (int i = 0; i < this.SegmentPoints.Length - 1; i++)
			{
				if (tempRef >= this.SegmentPoints[i] && tempRef <= this.SegmentPoints[i + 1])
				{
					double num;
					double num2;
					TestErrorDataInfo.ConvertErrorStrToError(this.SegmentErrorStrs[i], out num, out num2);
					double num3 = num + num2 * Math.Abs(tempRef);
					return Math.Abs(indication) < Math.Abs(num3);
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the second space-separated token, so errorStr must contain at least one space. For
		/// example, "± (1.0) °C" yields "(1.0)". A token containing "|t|" is read as "fix+tol*|t|"
		/// or as "tol*|t|". Any other token is read as a bare fixed value. Both outputs start at 0,
		/// and parse failures are swallowed, so they keep whatever was set before the failure.
		/// </summary>
		public static void ConvertErrorStrToError(string errorStr, out double fix, out double tolerance)
		{
			string[] array = errorStr.Split(new char[]
			{
				' '
			});
			string text = array[1];
			fix = 0.0;
			tolerance = 0.0;
			if (text.Contains("|t|"))
			{
				text = text.TrimStart(new char[]
				{
					'('
				});
				text = text.TrimEnd(new char[]
				{
					')'
				});
				if (text.Contains("+"))
				{
					try
					{
						string[] array2 = text.Split(new char[]
						{
							'+'
						});
						// If this parse succeeds but the tolerance parse fails, fix keeps its
						// value and tolerance stays 0.
						fix = double.Parse(array2[0]);
						string[] array3 = array2[1].Split(new char[]
						{
							'*'
						});
						tolerance = double.Parse(array3[0]);
						return;
					}
					catch
					{
						return;
					}
				}
				try
				{
					string[] array4 = text.Split(new char[]
					{
						'*'
					});
					tolerance = double.Parse(array4[0]);
					return;
				}
				catch
				{
					return;
				}
			}
			text = text.TrimStart(new char[]
			{
				'('
			});
			text = text.TrimEnd(new char[]
			{
				')'
			});
			try
			{
				fix = double.Parse(text);
				tolerance = 0.0;
			}
			catch
			{
			}
		}

		private TestSensorType _sensorType = TestSensorType.RTD;

		private string _level;

		private string _mark;

		private double[] _segmentPoints;

		private string[] _segmentErrorStrs;
	}
}
