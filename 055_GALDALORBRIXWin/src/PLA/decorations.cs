namespace GALDALOR.BRIX.Win.PLA
{
}
