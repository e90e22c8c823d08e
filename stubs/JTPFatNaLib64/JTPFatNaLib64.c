/* Stand-in for the maker's native JTPFatNaLib64.dll, which the fatigue component (250) calls for
   gamma functions. Each entry point takes its arguments by reference and writes the result into
   the last one: DGAMMA_JTP the gamma function, DGAMI_JTP the incomplete gamma integral from 0 to x,
   DGAMIC_JTP the complementary one from x to infinity (a > 0, x >= 0). */
#include <math.h>

/* regularized lower incomplete gamma P(a,x): series below a+1, continued fraction above */
static double lower_regularized(double a, double x)
{
    if (x <= 0.0)
        return 0.0;
    double lnpre = a * log(x) - x - lgamma(a);
    if (x < a + 1.0) {
        double term = 1.0 / a, sum = term;
        for (int n = 1; n < 1000 && fabs(term) > fabs(sum) * 1e-16; n++) {
            term *= x / (a + n);
            sum += term;
        }
        return sum * exp(lnpre);
    }
    /* modified Lentz evaluation of the continued fraction for Q(a,x) */
    double tiny = 1e-300, b = x + 1.0 - a, c = 1.0 / tiny, d = 1.0 / b, h = d;
    for (int i = 1; i < 1000; i++) {
        double an = -i * (i - a);
        b += 2.0;
        d = an * d + b;
        if (fabs(d) < tiny) d = tiny;
        c = b + an / c;
        if (fabs(c) < tiny) c = tiny;
        d = 1.0 / d;
        double del = d * c;
        h *= del;
        if (fabs(del - 1.0) < 1e-16) break;
    }
    return 1.0 - exp(lnpre) * h;
}

void DGAMMA_JTP(double *x, double *res)
{
    *res = tgamma(*x);
}

void DGAMI_JTP(double *a, double *x, double *res)
{
    *res = lower_regularized(*a, *x) * tgamma(*a);
}

void DGAMIC_JTP(double *a, double *x, double *res)
{
    *res = (1.0 - lower_regularized(*a, *x)) * tgamma(*a);
}
