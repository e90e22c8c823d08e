/*
 * Derives beam section properties for a GUSYI profile and returns them as one GBEAMG: area,
 * torsion constant, second moments, product of inertia, section moduli, shear areas, shear factors
 * and shear centre offsets. The section is built from a top flange bt×tt, a web of height hz−tb−tt
 * and thickness ty, and a bottom flange bb×tb, with b1 and b2 placing the web within each flange.
 * The centroid yc, zc is found first, and every later property is taken about it, so the steps
 * must stay in this order.
 */
using System;

namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Sections.GbeamgCalculators
{
    public class GusyiGbeamgCalculator : IGbeamgCalculator
    {
        private GUSYI profile;

        public GusyiGbeamgCalculator(GUSYI profile)
        {
            this.profile = profile;
        }

        public GBEAMG CalculateGbeamg()
        {
            int geometryNumber = profile.GEONO;
            double hz = profile.HZ;
            double bt = profile.BT;
            double tt = profile.TT;
            double ty = profile.TY;
            double bb = profile.BB;
            double tb = profile.TB;
            double sfy = profile.SFY;
            double sfz = profile.SFZ;
            double b1 = profile.B1;
            double b2 = profile.B2;

            // This is the web height between the flanges. For example, hz 300, tt = tb 10, bt = bb
            // 200 and ty 8 give hw 280 and area 2000 + 2000 + 2240 = 6240.
            double hw = hz - tb - tt;
            double area = (bb*tb) + (bt*tt) + (hw*ty);
            double yc = ((bb*tb*(b2-(bb/2)))+(bt*tt*(b1-(bt/2))))/area;
            // zc is measured from the underside of the bottom flange, which spans z 0 to tb.
            double zc = ((bb*Math.Pow(tb,2)/2)+(hw*ty*(tb+(hw/2)))+(bt*tt*(hz-(tt/2))))/area;
            double t = Math.Abs(yc)-(ty/2);
            double h = hz - tt - zc;
            double bty = b1 - yc;
            double bbty = b2 - yc;
            double @is;
            double k;

            // Exact equality of all three thicknesses selects the formula with a 2.6·tt reduction.
            // Otherwise the sum of b·t³/3 is scaled by 1.1, and k divides by the thickest plate.
            if (tt == ty && tt == tb)
            {
                @is = Math.Pow(tt, 3)*(bt + hw + bb - 2.6*tt)/3;
                k = @is/tt;
            }
            else
            {
                @is = 1.1*((bt*Math.Pow(tt, 3)) + (hw*Math.Pow(ty, 3))+ (bb*Math.Pow(tb, 3)))/3;
                k = @is/(Math.Max(Math.Max(tt,ty),tb));
            }
            double iz = (((bt * Math.Pow(tt, 3)) + (ty * Math.Pow(hw, 3)) + (bb * Math.Pow(tb, 3))) / 12) + (bt * tt * Math.Pow((hz - zc - (tt / 2)), 2)) + (tb * bb * Math.Pow(zc - (tb / 2), 2)) + (ty * hw * Math.Pow((tb + (hw / 2) - zc), 2));
            double iy = (((tt * Math.Pow(bt, 3)) + (hw * Math.Pow(ty, 3)) + (tb * Math.Pow(bb, 3))) / 12) + (tt * bt * Math.Pow(bt / 2 - b1 + yc, 2)) + (bb * tb * Math.Pow(bb / 2 - b2 + yc, 2)) + (ty * hw * Math.Pow(yc, 2));
            double izy = -((bt * tt * (h + (tt / 2)) * (bt / 2 - b1 + yc)) + (hw * ty * yc * (tb + (hw / 2)- zc)) + (bb * tb * (tb / 2 - zc) * (bb / 2 - b2 + yc)));
            // Taking the smaller quotient means dividing by the distance to the farther extreme
            // fibre, either the top (hz−zc) or the bottom (zc).
            double rz = Math.Min(iz / (hz - zc), iz / (zc));
            double ry = Math.Min(iy / (Math.Max(b1,b2) - yc), iy / (Math.Max(bt - b1, bb - b2) + yc));
            double asy;
            // t is negative when the centroid lies inside the web thickness, which selects the
            // first shear-area formula. A negative yc with the centroid outside the web adds the
            // web term.
            if (t < 0)
            {
                asy = (tt*Math.Pow(bty, 2)/2) +(tb*Math.Pow(bbty, 2)/2) + (hw* Math.Pow(t, 2)/2);
            }
            else if (yc < 0)
            {
                asy = ((tt * Math.Pow(bty, 2)) + (tb * Math.Pow(bbty, 2))) / 2 + hw*ty*Math.Abs(yc);
            }
            else
            {
                asy = ((tt*Math.Pow(bty,2))+(tb*Math.Pow(bbty,2)))/2;
            }
            double asz = bt * tt * (h+(tt/2)) + ty * Math.Pow(h,2)/2;
            double gk = (iy/asy)*(tt+tb)*sfy;
            double gs = (iz / asz)*ty*sfz;
            double hszd = hz - (tt + tb)/2;
            double b1O;
            double b2O;
            if (yc < 0)
            {
                b1O =  b1 + Math.Abs(yc);
                b2O =  b2 + Math.Abs(yc);
            }
            else
            {
                b1O = b1 - Math.Abs(yc);
                b2O = b2 - Math.Abs(yc);
            }
            double bUT =  bt - b1O;
            double bUB= bb- b2O;
            double hyd = h + tt/2;
            double hzd = zc - tb/2;
            double dtb = bt - b1;
            double dbb = bb - b2;
            double ys;
            double zs;
            // ys is zero only when both flanges are centred on the web, meaning b1 equals bt/2 and
            // b2 equals bb/2 exactly; zs is always computed.
            if (IsZsymmetric())
            {
                ys = 0;
            }
            else
            {
                ys = -yc + (0.5*hszd*tb)/(iy*iz - Math.Pow(izy, 2))*(izy*(((Math.Pow(b2,3)+Math.Pow(dbb,3))/3)-((b2O*Math.Pow(b2,2))+(bUB*Math.Pow(dbb,2)))) - (iy*hzd*(Math.Pow(b2,2) - Math.Pow(dbb,2))));
            }
            zs = -zc+ (tb/2) - (0.5*hszd*tt)/(iy * iz - Math.Pow(izy, 2))*(iz*(((Math.Pow(b1,3)+Math.Pow(dtb,3))/3) - ((b1O*Math.Pow(b1,2))+(bUT*Math.Pow(dtb,2)))) + (izy*hyd*(Math.Pow(b1,2)-Math.Pow(dtb,2))));

            GBEAMG result = new GBEAMG(geometryNumber, area, @is, iz, iy, izy, k, rz, ry, gk, gs, ys, zs, asz, asy);
            return result;
        }

        private bool IsZsymmetric()
        {
            if (((profile.BT-profile.B1 == profile.B1) && (profile.BB-profile.B2 == profile.B2)))
            {
                return true;
            }
            return false; 
        }
    }
}
