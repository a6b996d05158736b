using System;

namespace QuaviNor.DSP
{
	/// <summary>
	/// Keeps scratch state in fields (temp, n, nu), so one instance must not be used by two threads
	/// at once.
	/// </summary>
	public sealed class FFT
	{
		double temp; 

		private void swap(ref double a, ref double b)
		{
			temp = a;
			a = b;
			b = temp;
		}
		/*
			four1-----in-place fast fourier transform on a set of data (refer N.R in C).
			Input parameters:

				1.data[]----- array that contains the input time sequence which is replaced by its transform.
					The data is in complex form, i.e. data[0] = real_part, data[1] = imaginary_part,
					data[2] = real_part, data[3] = imaginary_part, ...
					Its length should be twice a power of two.
				2. isign----- sign that selects the direction of the transform.
				
				Return type : void 
		*/
		public void four1(double[] data, int isign)
		{ 

			// n counts complex points. Indices below are 1-based, which is why every real-part
			// access subtracts 1.
			int n = data.Length/2;
			int nn = n*2;

			int j,i,m,mmax,istep;

			i=1;
			// Bit-reversal reordering lets the butterflies below run in place.
			for (j=1;j<nn;j+=2) 
			{
				if (i > j) 
				{
					swap(ref data[i-1],ref data[j-1]);
					swap(ref data[i],ref data[j]);
				}
				m=nn/2;
				while (m >= 2 && i > m) 
				{
					i -= m;
					m /= 2;
				}
				i += m;
			}
			mmax=2;
			while (nn > mmax) 
			{
				istep=2*mmax;
				double wtemp, theta, wpr, wpi, wr, wi, wstmp;
				// isign of +1 or -1 picks the direction. The result is not scaled here;
				// normalize_fft does that.
				theta=6.28318530717959/(isign*mmax);
				wtemp = Math.Sin(0.5 * theta);
				// This is cos(theta)-1 written as -2sin^2(theta/2), which keeps precision for
				// small angles in the twiddle recurrence.
				wpr = -2.0 * wtemp * wtemp;
				wpi = Math.Sin(theta);
				wr=1.0;
				wi=0.0;
				for (m=1;m<mmax;m += 2) 
				{
					for (i=m;i<=nn;i += istep) 
					{
						j=i+mmax;
						wtemp = wr * data[j-1] - wi * data[j];
						double tempi = wr * data[j] + wi * data[j-1];
						data[j-1]=data[i-1] - wtemp;
						data[j]=data[i] - tempi;
						data[i-1] += wtemp;
						data[i] += tempi;
					}
					// Rotates (wr,wi) by theta each step instead of calling Sin and Cos for every
					// twiddle.
					wr=(wstmp=wr) * wpr - wi * wpi + wr;
					wi=wi * wpr + wstmp * wpi + wi;
				}
				mmax=istep;
			}
			
		}
		
		/*
			normalize_fft:

				function that normalizes the values of data[] by divding all the index 
				values from the beginning to the end by nn. ( refer N.R in C).

			Input Parameters: 

				1.data[] -----The complex array that contains the computed fourier coefficients.
				2.nn ----- The array length( 2 * the #of sampled points )
	
			Return Type : void.
			
		*/
		public void normalize_fft(double[] data, int nn)
		{
			for (int i = 0; i < data.Length; ++i)
			{
				// Every element is divided, whatever nn says. An nn of 0 gives infinities or NaN.
				data[i] = data[i] / nn;
			}
		}
		
		/// <summary>
		/// Reverses the low nu bits of j; for example, nu=3 and j=1 (001) gives 4 (100).
		/// </summary>
		private int bitrev(int j)
		{
			int tmpm;
			int tmpj = j, tmpjj = 0;	
			for (int i = 1; i <= nu; ++i)
			{
				tmpm = tmpj / 2;
				tmpjj = 2*tmpjj + tmpj - 2*tmpm;
				tmpj = tmpm;
			}
			return tmpjj;
		}

		int n;
		int nu;
		
		/// <summary>
		/// x.Length must be a power of two. Returns n/2 single-sided magnitudes scaled by 1/n and
		/// doubled except at DC, so a sine of amplitude A on a bin gives A, and a constant c gives
		/// trans[0]=c.
		/// </summary>
		public float[] fftMag(float[] x)
		{
			n = x.Length;
			nu = (int)(Math.Log(n) / Math.Log(2));
			int n2 = n / 2;
			int nu1 = nu - 1;
			float[] xr=new float[n], xi=new float[n];
			float tr, ti, p, arg, c, s;
			
			for (int i = 0; i < n; ++i)
			{
				xr[i] = x[i];
				xi[i] = 0;
			}

			int k = 0;
			
			for (int l = 1; l <= nu; ++l)
			{
				while (k < n)
				{
					for (int i = 1; i <= n2; ++i)
					{
						p = bitrev(k >> nu1);
						arg = 2 * (float)System.Math.PI * p / n;
						c = (float)Math.Cos(arg);
						s = (float)Math.Sin(arg);
						tr=xr[k+n2]*c+xi[k+n2]*s;
						ti=xi[k+n2]*c-xr[k+n2]*s;
						xr[k+n2]=xr[k]-tr;
						xi[k+n2]=xi[k]-ti;
						xr[k]+=tr;
						xi[k]+=ti;
						++k;
					}
					k += n2;

				}
				k = 0;
				--nu1;
				n2 = n2 / 2;
			}

			for (k = 0; k < n; ++k)
			{
				int i = bitrev(k);
				// Swapping only when i > k handles each pair once; swapping from both indices
				// would undo it.
				if (i > k)
				{
					tr=xr[k];
					ti=xi[k];
					xr[k]=xr[i];
					xi[k]=xi[i];
					xr[i]=tr;
					xi[i]=ti;
				}
			}
			float[] trans = new float[n/2];
			trans[0] = (float)Math.Sqrt(xr[0] * xr[0] + xi[0] * xi[0]) / (n);
			for (int i = 1; i < n / 2; ++i)
			{
				trans[i] = 2 * (float)Math.Sqrt(xr[i] * xr[i] + xi[i] * xi[i]) / (n);
			}
			
			return trans;
		}
	}
}
