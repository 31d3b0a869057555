/*
 * Static numeric helpers: thin wrappers over System.Math for trigonometry, logs, powers, roots and
 * rounding; random numbers from one shared Random; integer tests such as parity, primality and
 * divisor sums; combinatorics built on an int factorial; and descriptive statistics over double
 * arrays. The divisor-sum predicates collect proper divisors with BasicFunctions.array_append and
 * compare their sum with the number. median sorts through BasicFunctions.array_sort. Several array
 * methods return -1 for an empty array, and the two z_distribution overloads integrate the
 * standard normal density numerically.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Media;
using System.Windows.Forms;
using System.Data.OleDb;

#endregion

namespace LibSelleren
{
    /// <Summary>
    /// Math Library
    /// </Summary>

    public class ZMath
    {

        static public double PI = Math.PI;

        static public double E = Math.E;

        /// <summary>
        /// One generator serves every call: generators made in quick succession share a
        /// time-based seed and give the same numbers.
        /// </summary>
        static private Random Generator = new Random();

        static public double random()
        {
            return Generator.NextDouble();
        }
        /// <summary>
        /// Gives 0 up to max - 1. A negative max throws.
        /// </summary>
        static public int random_int(int max)
        {
            return Generator.Next(max);
        }

        /// <summary>
        /// min is inclusive and max exclusive, so random_int(1, 7) gives 1 to 6.
        /// </summary>
        static public int random_int(int min, int max)
        {
            return Generator.Next(min, max);
        }

        /// <summary>
        /// b² - 4ac. For a=1, b=-3, c=2 this is 9 - 8 = 1.
        /// </summary>
        static public double delta(int a, int b, int c)
        {
            return Math.Pow(b, 2) - 4 * a * c;
        }

        static public double degtorad(double x)
        {
            return x * (PI / 180);
        }

        static public double radtodeg(double x)
        {
            return x * (180 / PI);
        }

        static public double sin(double x)
        {
            return Math.Sin(x);
        }

        static public double cos(double x)
        {
            return Math.Cos(x);
        }

        static public double tan(double x)
        {
            return Math.Tan(x);
        }

        static public double sinh(double x)
        {
            return Math.Sinh(x);
        }

        static public double cosh(double x)
        {
            return Math.Cosh(x);
        }

        static public double tanh(double x)
        {
            return Math.Tanh(x);
        }

        static public double arcsin(double x)
        {
            return Math.Asin(x);
        }

        static public double arccos(double x)
        {
            return Math.Acos(x);
        }

        static public double arctan(double x)
        {
            return Math.Atan(x);
        }

        static public double sqrt(double x)
        {
            return Math.Sqrt(x);
        }

        /// <summary>
        /// Computes x to the power 1/n, so root(27, 3) is about 3. A negative x gives NaN, because
        /// Math.Pow of a negative base with a non-integer exponent is NaN.
        /// </summary>
        static public double root(double x, double n)
        {
            return Math.Pow(x, 1 / n);
        }

        static public double power(double x, double n)
        {
            return Math.Pow(x, n);
        }

        static public double sum(double[] List)
        {

            // An empty array returns -1.
            if (List.Length > 0)
            {
                double sum = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    sum = sum + List[i];
                }
                return sum;
            }
            else
            {
                return -1;
            }

        }

        static public double product(double[] List)
        {
            if (List.Length > 0)
            {
                double product = 1;
                for (int i = 0; i < List.Length; i++)
                {
                    product = product * List[i];
                }
                return product;
            }
            else { return -1; }
        }

        /// <summary>
        /// Log of a in base b, so log(8, 2) is 3.
        /// </summary>
        static public double log(double a, double b)
        {
            return Math.Log(a, b);
        }

        static public double log(double a)
        {
            return Math.Log(a);
        }

        static public double round(double x, int decimals)
        {
            return Math.Round(x, decimals);
        }

        static public double random(double x)
        {
            return Generator.NextDouble() * x;
        }

        /// <summary>
        /// C# % keeps the sign of x, so modulo(-7, 3) is -1.
        /// </summary>
        static public double modulo(double x, double y)
        {
            return x % y;
        }

        static public double floor(double x)
        {
            return Math.Floor(x);
        }

        static public double ceiling(double x)
        {
            return Math.Ceiling(x);
        }

        static public double absolute(double x)
        {
            return Math.Abs(x);
        }

        static public bool is_even(int x)
        {
            if(x % 2 == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// For negatives the remainder is -1, e.g. -3 % 2, which is not 0, so is_odd(-3) is true.
        /// </summary>
        static public bool is_odd(int x)
        {
            if(x % 2 != 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Trial division runs up to floor(sqrt(x)). For 49 the bound is 7 and 7 divides, giving
        /// false. For 2 the bound is (int)1.414 + 1 = 2, the loop never runs, and the result is
        /// true.
        /// </summary>
        static public bool is_prime(int x)
        {
            if (x < 2)
                return false;

            for (int i = 2; i < (int)power(x, 0.5) + 1; i++)
                if (x % i == 0)
                    return false;
            return true;
        }

        /// <summary>
        /// A div of 0 throws DivideByZeroException.
        /// </summary>
        static public bool is_factor(int num, int div)
        {
            if(num % div == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only divisors up to x/2 are summed, which are the proper divisors. For 28 these are 1,
        /// 2, 4, 7 and 14, summing to 28, so the result is true.
        /// </summary>
        static public bool is_perfect(int x)
        {
            int[] list = { };

            for (int i = 1; i <= x/2; i++)
            {
                if (x % i == 0)
                {
                    list = BasicFunctions.array_append(list, i);
                }
            }

            int sum = 0;
            for (int i = 0; i < list.Length; i++)
            {
                sum = sum + list[i];
            }
            if(sum == x)
                return true;
            else
                return false;
        }

        /// <summary>
        /// For 1 there are no proper divisors, the sum is 0 &lt; 1, and the result is true.
        /// </summary>
        static public bool is_deficient(int x)
        {
            int[] list = { };

            for (int i = 1; i <= x / 2; i++)
            {
                if (x % i == 0)
                {
                    list = BasicFunctions.array_append(list, i);
                }
            }

            int sum = 0;
            for (int i = 0; i < list.Length; i++)
            {
                sum = sum + list[i];
            }
            if(sum < x)
                return true;
            else
                return false;
        }

        /// <summary>
        /// For 12 the divisors 1, 2, 3, 4 and 6 sum to 16, which is more than 12.
        /// </summary>
        static public bool is_abundent(int x)
        {
            int[] list = { };

            for (int i = 1; i <= x / 2; i++)
            {
                if (x % i == 0)
                {
                    list = BasicFunctions.array_append(list, i);
                }
            }

            int sum = 0;
            for (int i = 0; i < list.Length; i++)
            {
                sum = sum + list[i];
            }
            if (sum > x)
                return true;
            else
                return false;
        }

        /// <summary>
        /// lcm(4, 6) = 24 / 2 = 12. The product is formed first in int arithmetic, which is
        /// unchecked by default and wraps past int.MaxValue.
        /// </summary>
        static public int lcm(int num1, int num2)
        {
            return (num1*num2)/gcd(num1, num2);
        }

        /// <summary>
        /// Euclid's algorithm: gcd(48, 18) goes to gcd(18, 12), then gcd(12, 6), then gcd(6, 0),
        /// which gives 6.
        /// </summary>
        static public int gcd(int a, int b)
        {
            if (b == 0)
                return a;
            else
               return gcd(b, a % b);
        }

        /// <summary>
        /// 123 becomes 321. 120 becomes 21, since the trailing zero is lost. -123 becomes -321,
        /// because / and % keep the sign.
        /// </summary>
        static public int integer_reverse(int n)
        {
            int digit;
            int reverse = 0;

            while (n != 0)
            {
                digit = n % 10;
                n = n / 10;
                reverse = reverse * 10 + digit;
            }

            return reverse;
        }

        /// <summary>
        /// Returns only the root using +√delta. For a=1, b=-3, c=2 that is (3 + 1) / 2 = 2. A
        /// negative delta gives NaN.
        /// </summary>
        static public double quadratic(int a, int b, int c)
        {
            return (-b + root(delta(a,b,c),2)) / (2 * a);
        }

        /// <summary>
        /// Counts characters of the decimal string, so a minus sign counts: -45 gives 3.
        /// </summary>
        static public int digit_count(int n)
        {
            return ("" + n).Length;
        }

        /// <summary>
        /// Cubes every digit whatever the digit count: 153 gives 1 + 125 + 27 = 153, so the result
        /// is true.
        /// </summary>
        static public bool is_armstrong(int n)
        {
            int sum = 0;
            double num = 0;

            for (int i = 0; i < digit_count(n); i++)
            {
                num = (n / (int)power(10, i)) % 10;
                sum = sum + (int)power(num, 3);
            }

            if (sum == n)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Together these give term k = (-1)^(k+1)·(2k-1)/(3k-1). k=1 gives 0.5, and k=2 gives -3/5
        /// = -0.6.
        /// </summary>
        static double _makeSign(double k)
        {
            return power(-1, k + 1);
        }

        static double _makeNumerator(double k)
        {
            return 2 * k - 1;
        }

        static double _makeDenominator(double k)
        {
            return 3 * k - 1;
        }

        /// <summary>
        /// Starts at k = 0, whose term is -1·-1/-1 = -1.
        /// </summary>
        static double _sumSequence(double N)
        {
            double sum = 0;
            for (int k = 0; k < N; k++)
            {
                sum = sum + taylor_term(k);
            }
            return (sum);
        }

        static public double taylor_term(double k)
        {
            return _makeSign(k) * _makeNumerator(k) / _makeDenominator(k);
        }

        /// <summary>
        /// Sums terms 1 up to the first whole number not below x. x = 2 gives 0.5 - 0.6 = -0.1, and
        /// x = 2.5 also adds the term for 3.
        /// </summary>
        static public double taylor_series(double x)
        {
            double sum = 0;

            for(double i = 1; i < x+1; i++)
            {
                sum = sum + taylor_term(i);
            }
            return sum;
        }

        /// <summary>
        /// An empty array returns -1.
        /// </summary>
        static public int max(int[] List)
        {
            if (List.Length > 0)
            {
                int max = List[0];
                for (int i = 0; i < List.Length; i++)
                {
                    if (List[i] > max)
                    {
                        max = List[i];
                    }
                }
                return max;
            }
            else
            {
                return -1;
            }
        }

        static public double max( double[] List)
        {
            if (List.Length > 0)
            {
                double max = List[0];
                for (int i = 0; i < List.Length; i++)
                {
                    if (List[i] > max)
                    {
                        max = List[i];
                    }
                }
                return max;
            }
            else
            {
                return -1;
            }
        }

        static public int min(int[] List)
        {
            if (List.Length > 0)
            {
                int min = List[0];
                for (int i = 0; i < List.Length; i++)
                {
                    if (List[i] < min)
                    {
                        min = List[i];
                    }
                }
                return min;
            }
            else
            {
                return -1;
            }
        }

        static public double min(double[] List)
        {
            if (List.Length > 0)
            {
                double min = List[0];
                for (int i = 0; i < List.Length; i++)
                {
                    if (List[i] < min)
                    {
                        min = List[i];
                    }
                }
                return min;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// x of 0 or less returns 1. From 13 upward the product exceeds the int range.
        /// </summary>
        static public int factorial(int x)
        {
            int n = 1;
            for (int i = 1; i <= x; i++)
            {
                n = n * i; // 5 * 4 * 3 * 2 = 120 
            }
            return n;
        }

        static public double probability(int E, int S)
        {
            return (double)E / (double)S;
        }

        /// <summary>
        /// P(5,2) = 120 / 6 = 20. Both full factorials are computed, so n must stay below 13.
        /// </summary>
        static public int permutation(int n, int r)
        {
            return (ZMath.factorial(n) / ZMath.factorial(n - r));
        }

        /// <summary>
        /// C(5,2) = 120 / (6·2) = 10.
        /// </summary>
        static public int combination(int n, int r)
        {
            return (ZMath.factorial(n) / (ZMath.factorial(n - r) * ZMath.factorial(r)));
        }

        /// <summary>
        /// Divides the sum by the count. An empty array returns -1.
        /// </summary>
        static public double mean(double[] List)
        {
            if (List.Length > 0)
            {
                double sum = 0;
                for (int i = 0; i < List.Length; i++)
                {
                    sum = sum + List[i];
                }
                return sum / (List.Length);
            }
            else
            {
                return - 1;
            }
        }

        /// <summary>
        /// {3,1,2,4} sorts to 1,2,3,4, and the even length averages the middle pair: (2 + 3) / 2 =
        /// 2.5.
        /// </summary>
        static public double median(double[] List)
        {
            List = BasicFunctions.array_sort(List);

            if (is_even(List.Length))
            {
                return (List[List.Length / 2 - 1] + List[List.Length / 2]) / 2;
            }
            else
            {
                return List[List.Length / 2];
            }
        }

        /// <summary>
        /// An empty array gives -1 - (-1) = 0.
        /// </summary>
        static public double range(double[] X)
        {
            return (max(X) - min(X));
        }

        /// <summary>
        /// Population variance, dividing by n, with mean(X) evaluated inside the loop once per
        /// element. For {2,4,4,4,5,5,7,9}: the mean is 5, the squared deviations sum to 32, and 32
        /// / 8 = 4, so standard_deviation is 2.
        /// </summary>
        static public double variance(double[] X)
        {
            double sum = 0;
            double size = X.Length;
            for (int i = 0; i < size; i++)
            {
                sum = sum + power((X[i] - mean(X)), 2);
            }
            return sum / size;
        }

        static public double standard_deviation(double[] X)
        {
            return sqrt(variance(X));
        }

        static public double z_score(double x, double mean, double std_dev)
        {
            return (x - mean) / std_dev;
        }

        /// <summary>
        /// Midpoint Riemann sum of the standard normal density from -5 to z in steps of 0.0001. z =
        /// 0 gives about 0.5 after 50,000 steps. Mass below -5 is left out, and z at or below -5
        /// returns 0.
        /// </summary>
        static public double z_distribution(double z)
        {
            double dz = 0.0001;
            double p_z = 0;
            for (double j = -5; j < z; j = j + dz)
            {
                p_z = p_z + dz / (root(2 * PI, 2)) * power(E, -(power(j + dz / 2, 2) / 2));
            }
            return p_z;
        }

        /// <summary>
        /// Standardises x with mean and std_dev first, then integrates exactly as the one-argument
        /// overload does.
        /// </summary>
        static public double z_distribution(double x, double mean, double std_dev)
        {
            double dz = 0.0001;
            double p_z = 0;
            double z = (x - mean) / std_dev;

            for (double j = -5; j < z; j = j + dz)
            {
                p_z = p_z + dz / (root(2 * PI, 2)) * power(E, -(power(j +  dz / 2, 2) / 2));
            }
            return p_z;
        }
    }
}
