/*
 * Multiplies a block of samples by one of five window shapes, chosen beforehand with
 * setWindowType, and returns the weighted copy. The float and double overloads compute the same
 * weights. The centred windows index each sample by its offset from nSamp/2, so the peak weight of
 * 1 falls at index nSamp/2. The double overload also writes the result back into the caller's
 * array, while the float overload leaves its input unchanged.
 */
using System;

namespace QuaviNor.DSP
{
	public enum WindowType { Rectangular, Welch, Bartlett, Hanning, Hamming }

	public class Windowing
	{
		/// <summary>
		/// Starts as Rectangular, the enum's first member, until setWindowType is called.
		/// </summary>
		private WindowType wtype;

		public void setWindowType(WindowType s) 
		{
			this.wtype = s;
		}

		public float[] apply(float[] values)
		{
			int nSamp = values.Length;
			float[] _w1 = new float[nSamp];

			int n;
			switch(wtype)
			{
				case WindowType.Rectangular:      /* Rectangular window all weights = 1 */
					for(n=0; n<nSamp; ++n)
					{
						_w1[n] = values[n];
					}
					break;

				case WindowType.Welch: // Welch (parabolic)
					for(n=0; n<nSamp; ++n)
					{
						// a runs from -1 at n=0 toward 1; for nSamp=4 the weights are 0, 0.75, 1,
						// 0.75.
						float a = (float)(n-(nSamp/2f))/(nSamp/2f);
						_w1[n] = values[n]*(1-(a*a));
					}
					break;

				case WindowType.Bartlett:    // triangular window
					int b;					
					// b spans -nSamp/2 up to nSamp-nSamp/2-1, so n covers 0..nSamp-1 for both odd
					// and even lengths; for nSamp=4 the weights are 0, 0.5, 1, 0.5.
					for(b=-nSamp/2;b<nSamp-nSamp/2;b++)
					{
						n=b+nSamp/2;
						if( b>=0 && b<=nSamp/2 )
						{
							_w1[n] = values[n]*(1.0f - (2.0f*b/nSamp));
						}							
						else if ( b>=-nSamp/2 && b<0 )
						{
							_w1[n] = values[n]*(1.0f + (2.0f*b/nSamp));
						}							
						else /* wstart */
						{
							_w1[n] = values[n]*0.0f;
						}							
					}
					break;

				case WindowType.Hanning: //Hanning Window
					int m;
					for(m=-nSamp/2;m<nSamp-nSamp/2;m++)
					{
						n=m+nSamp/2;
						// For nSamp=4, m runs -2..1 and the weights are 0, 0.5, 1, 0.5, since the
						// cosine is at -π for the first sample.
						_w1[n] = values[n]*(0.5f + 0.5f * (float)Math.Cos((2.0f * (float)System.Math.PI * m)/(float)nSamp));
					}
					break;

				case WindowType.Hamming:	/* Hamming window */
					int o;					
					for(o=-nSamp/2; o<nSamp-nSamp/2; o++)
					{
						n=o+nSamp/2;
						// Uses the same centring as Hanning, but the weights bottom out at
						// 0.54-0.46=0.08 instead of 0.
						_w1[n] = values[n]*(0.54f + 0.46f * (float)Math.Cos((2.0f * (float)System.Math.PI * o)/(float)nSamp ) );
					}
					break;
			}
			return _w1;
		}

		public double[] apply(double[] values)
		{
			int nSamp = values.Length;
			double[] _w1 = new double[nSamp];

			int n;
			switch(wtype)
			{
				case WindowType.Rectangular:      /* Rectangular window all weights = 1 */
					for(n=0; n<nSamp; ++n)
					{
						_w1[n] = values[n];
					}
					break;

				case WindowType.Welch: // Welch (parabolic)
					for(n=0; n<nSamp; ++n)
					{
						double a = (n-(nSamp/2d))/(nSamp/2d);
						_w1[n] = values[n]*(1-(a*a));
					}
					break;

				case WindowType.Bartlett:    // triangular window
					int b;					
					for(b=-nSamp/2;b<nSamp-nSamp/2;b++)
					{
						n=b+nSamp/2;
						if( b>=0 && b<=nSamp/2 )
						{
							_w1[n] = values[n]*(1.0d - (2.0d*b/nSamp));
						}							
						else if ( b>=-nSamp/2 && b<0 )
						{
							_w1[n] = values[n]*(1.0d + (2.0d*b/nSamp));
						}							
						else /* wstart */
						{
							_w1[n] = values[n]*0.0d;
						}							
					}
					break;

				case WindowType.Hanning: //Hanning Window
					int m;
					for(m=-nSamp/2;m<nSamp-nSamp/2;m++)
					{
						n=m+nSamp/2;
						_w1[n] = values[n]*(0.5d + 0.5d * Math.Cos((2.0d * System.Math.PI * m)/(double)nSamp));
					}
					break;

				case WindowType.Hamming:	/* Hamming window */
					int o;					
					for(o=-nSamp/2; o<nSamp-nSamp/2; o++)
					{
						n=o+nSamp/2;
						_w1[n] = values[n]*(0.54d + 0.46d * Math.Cos((2.0d * System.Math.PI * o)/(double)nSamp ) );
					}
					break;
			}
			// Overwrites the input with the windowed values, so callers of this overload lose the
			// original samples.
			Array.Copy(_w1,values,values.Length);
			return _w1;
		}
	}
}
