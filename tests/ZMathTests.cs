/*
 * Checks the maths helpers against known values: random ranges, trigonometry, powers and rounding,
 * number properties, series and combinatorics, list statistics and the normal distribution.
 * Floating-point results are compared to 12 or 4 decimal places, so small rounding differences
 * still pass.
 */
using System;
using System.Linq;
using LibSelleren;
using Xunit;

public class ZMathTests
{
    [Fact]
    public void RandomNumbersStayInTheirRange()
    {
        double[] draws = Enumerable.Range(0, 200).Select(i => ZMath.random(10)).ToArray();
        // All 200 draws from random(10) must lie in [0, 10). Requiring one draw above 1 catches a
        // generator stuck near zero.
        Assert.All(draws, d => Assert.InRange(d, 0, 9.999999));
        Assert.True(draws.Max() > 1);
        Assert.InRange(ZMath.random(), 0, 0.999999);
        Assert.InRange(ZMath.random_int(5), 0, 4);
        // Upper bounds are exclusive: random_int(5) gives 0 to 4, and random_int(3, 6) gives 3 to
        // 5.
        Assert.InRange(ZMath.random_int(3, 6), 3, 5);
    }

    [Fact]
    public void TrigonometryPowersAndRounding()
    {
        Assert.Equal(Math.PI, ZMath.degtorad(180), 12);
        Assert.Equal(90, ZMath.radtodeg(Math.PI / 2), 12);
        Assert.Equal(1, ZMath.sin(Math.PI / 2), 12);
        Assert.Equal(-1, ZMath.cos(Math.PI), 12);
        Assert.Equal(1, ZMath.tan(Math.PI / 4), 12);
        Assert.Equal(0, ZMath.sinh(0) + ZMath.tanh(0), 12);
        Assert.Equal(1, ZMath.cosh(0), 12);
        // arcsin(1) is π/2, while arccos(1) and arctan(0) are both 0, so the sum is π/2.
        Assert.Equal(Math.PI / 2, ZMath.arcsin(1) + ZMath.arccos(1) + ZMath.arctan(0), 12);
        Assert.Equal(3, ZMath.sqrt(9));
        Assert.Equal(3, ZMath.root(27, 3), 12);
        Assert.Equal(8, ZMath.power(2, 3));
        // The second argument is the base, so log base 2 of 8 is 3. With one argument the base is
        // e.
        Assert.Equal(3, ZMath.log(8, 2), 12);
        Assert.Equal(1, ZMath.log(Math.E), 12);
        // 2.5 rounds to 2, so a half rounds to the even neighbour.
        Assert.Equal(2, ZMath.round(2.5, 0));
        // The remainder takes the sign of the dividend, as C#'s % does: -7 = 3 × -2 - 1.
        Assert.Equal(-1, ZMath.modulo(-7, 3));
        Assert.Equal(2, ZMath.floor(2.7));
        Assert.Equal(3, ZMath.ceiling(2.1));
        Assert.Equal(4, ZMath.absolute(-4));
        // b² - 4ac = 9 - 8 = 1. The roots are 1 and 2, and quadratic is expected to give 2, the
        // larger one.
        Assert.Equal(1, ZMath.delta(1, -3, 2));
        Assert.Equal(2, ZMath.quadratic(1, -3, 2));
    }

    [Fact]
    public void NumberTests()
    {
        Assert.True(ZMath.is_even(4));
        Assert.True(ZMath.is_odd(-3));
        Assert.False(ZMath.is_prime(25));
        Assert.True(ZMath.is_prime(13));
        Assert.False(ZMath.is_prime(1));
        Assert.True(ZMath.is_factor(12, 4));
        // 28 = 1 + 2 + 4 + 7 + 14. The proper divisors of 8 sum to 7, below 8, and those of 12 sum
        // to 16, above 12.
        Assert.True(ZMath.is_perfect(28));
        Assert.True(ZMath.is_deficient(8));
        Assert.True(ZMath.is_abundent(12));
        Assert.False(ZMath.is_abundent(8));
        // 153 = 1³ + 5³ + 3³, but 154 does not match its digit cubes.
        Assert.True(ZMath.is_armstrong(153));
        Assert.False(ZMath.is_armstrong(154));
        // -45 is expected to count 3, one more than its two digits.
        Assert.Equal(3, ZMath.digit_count(-45));
        // The trailing zero of 1230 becomes a leading zero and drops out.
        Assert.Equal(321, ZMath.integer_reverse(1230));
        Assert.Equal(6, ZMath.gcd(48, 18));
        Assert.Equal(12, ZMath.lcm(4, 6));
    }

    [Fact]
    public void SeriesAndCombinatorics()
    {
        Assert.Equal(0.5, ZMath.taylor_term(1), 12);
        Assert.Equal(-0.6, ZMath.taylor_term(2), 12);
        // The series sums terms 1 to n: 0.5 + (-0.6) = -0.1.
        Assert.Equal(-0.1, ZMath.taylor_series(2), 12);
        Assert.Equal(120, ZMath.factorial(5));
        Assert.Equal(1, ZMath.factorial(0));
        // 5!/3! = 20, and dividing that by 2! gives 10 combinations.
        Assert.Equal(20, ZMath.permutation(5, 2));
        Assert.Equal(10, ZMath.combination(5, 2));
        Assert.Equal(0.25, ZMath.probability(1, 4));
    }

    [Fact]
    public void StatisticsOfAList()
    {
        double[] x = { 2, 4, 4, 4, 5, 5, 7, 9 };
        Assert.Equal(40, ZMath.sum(x));
        Assert.Equal(24, ZMath.product(new double[] { 2, 3, 4 }));
        Assert.Equal(5, ZMath.mean(x));
        Assert.Equal(4.5, ZMath.median(new double[] { 5, 4, 9, 2 }));
        Assert.Equal(4, ZMath.median(new double[] { 5, 4, 2 }));
        Assert.Equal(7, ZMath.range(x));
        Assert.Equal(9, ZMath.max(new[] { 3, 9, 1 }));
        Assert.Equal(1, ZMath.min(new[] { 3, 9, 1 }));
        // An empty list gives -1 instead of throwing.
        Assert.Equal(-1, ZMath.sum(new double[0]));
        Assert.Equal(-1, ZMath.max(new double[0]));
        // The squared deviations from the mean 5 are 9, 1, 1, 1, 0, 0, 4 and 16, which total 32.
        // Dividing by all 8 values gives 4, the population variance, whose root is 2.
        Assert.Equal(4, ZMath.variance(x));
        Assert.Equal(2, ZMath.standard_deviation(x));
    }

    [Fact]
    public void ZScoresAndTheNormalDistribution()
    {
        Assert.Equal(1, ZMath.z_score(12, 10, 2));
        Assert.Equal(0.5, ZMath.z_distribution(0), 4);
        // z = (12 - 10) / 2 = 1, and the standard normal probability below 1 is about 0.8413.
        Assert.Equal(0.8413, ZMath.z_distribution(12, 10, 2), 4);
        // This is compared exactly, so six deviations below the mean is expected to give exactly
        // 0.
        Assert.Equal(0, ZMath.z_distribution(-6));
    }
}
