/*
 * Computes descriptive statistics over double arrays with static methods that build on each other:
 * the sum feeds the mean, the mean feeds standard deviation and covariation, and those feed
 * variance and correlation. Deviation-based results divide by the count n, not n-1. No state is
 * shared between calls. An empty array yields NaN from the mean onward.
 */
using System;


namespace SampleStatsLib
{
    public class SampleStats
    {
        public static  double  GetSampleSum (double[] sample)
        {
            double result = 0.0;
		

            for (int s = 0, len=sample.Length; s<len; s++)
            {
	            result += sample[s];
            }
            return result;
        }
        public static double GetMean(double[] sample)
        {
	        double result = 0.0;
	        int count = sample.Length;
	        double sum = GetSampleSum(sample);
	        result = sum / count;
	        return result;
        }
        public static double GetWeightedMean(double[] sample, double[] weights)
        {
	        double result = 0.0;

	        double sumW = 0.0;
	        int count;
	        // All weights are summed, but only the first sample.Length of them are multiplied
	        // below, so weights needs at least as many entries as sample.
	        for(count=0; count<weights.Length; count++) {
		        sumW += weights[count];
	        }

	        double sumWS = 0.0;
	        for (int i = 0; i < sample.Length; i++)
	        {
		        sumWS += weights[i] * sample[i];
	        }
	
	        result = sumWS / sumW;

	        return result;
        }
        public static double GetStdDeviation(double[] sample)
        {
	        double result = 0.0;
	        double xAverage = GetMean(sample);
	        int count = sample.Length;
	        double s1 = 0.0;
	        for (int i = 0; i < count; i++)
	        {
		        s1 += ((sample[i] - xAverage) * (sample[i] - xAverage));
	        }

	        // For {1, 3}: mean 2, squared deviations 1 + 1 = 2, divided by 2 gives 1, square root
	        // 1.
	        result = Math.Sqrt(s1 / count);
	        return result;
        }
        public static double GetVariance(double[] sample)
        {
	        double result = 0.0;
	        double dStdDev = GetStdDeviation(sample);
	        result = dStdDev * dStdDev;
	        return result;
        }
        public static double GetCovariation(double[] sample1, double[] sample2)
        {
	        double result = 0.0;
	
	        double xAverage = GetMean(sample1);
	        double yAverage = GetMean(sample2);
	        // Only sample1's length drives the loop, so sample2 needs at least as many entries.
	        int count = sample1.Length;
	
	        double s1 = 0.0;
	        for (int i = 0; i < count; i++)
	        {
		        s1 += ((sample1[i] - xAverage) * (sample2[i] - yAverage));
	        }
	
	        result = s1 / count;

	        return result;
        }
        public static double GetCorrelation(double[] sample1, double[] sample2)
        {
	        double result = 0.0;
	
	        double d = GetCovariation(sample1, sample2);
	        double dStDev1 = GetStdDeviation(sample1);
	        double dStDev2 = GetStdDeviation(sample2);

	        // A constant sample has standard deviation 0, which makes this divisor zero.
	        result = d / (dStDev1 * dStDev2);

	        return result;
        }
    }
}
