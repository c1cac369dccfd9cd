/*
 * Three immutable function objects whose Solve evaluates the function at x rather than finding
 * roots.
 */
using System;

public class QuadraticFunction
{
    public double a { get; private set; }

    public double b { get; private set; }

    public double c { get; private set; }

    public QuadraticFunction(double a, double b, double c)
    {
        this.a = a;
        this.b = b;
        this.c = c;
    }

    public double Solve(double x)
    {
        // Example: a = 1, b = 0, c = -4 gives 9 - 4 = 5 at x = 3.
        return a * (x * x) + b * x + c;
    }
}

public class CubicFunction
{
    public double a { get; private set; }

    public double b { get; private set; }

    public double c { get; private set; }

	public double d { get; private set; }

    public CubicFunction(double a, double b, double c, double d)
    {
        this.a = a;
        this.b = b;
        this.c = c;
		this.d = d;
    }

    public double Solve(double x)
    {
        return a * (x * x * x) + b * (x * x) + c * x + d;
    }
}

public class ExponentialFunction
{
	public double a { get; private set; }
	
	public double b { get; private set; }
	
	public double c { get; private set; }
	
	public ExponentialFunction(double a, double b, double c)
	{
		this.a = a;
		this.b = b;
		this.c = c;
	}

	public double Solve(double x)
	{
		// Example: a = 2, b = 3, c = 1 at x = 2 gives 2 * 9 + 1 = 19.
		return a * Math.Pow(b, x) + c;
	}
}
