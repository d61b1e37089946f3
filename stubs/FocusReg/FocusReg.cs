// Stand-in for the product registration component (FocusReg), which cannot be had here. It knows of no
// registered product, so it always refuses: no product id.
namespace FocusReg
{
    public static class FocusReg
    {
        /// <summary>
        /// The registered product id; always refused here: prod is left empty and 0 is returned.
        /// </summary>
        public static int GetProdId(int iProduct, ref string prod)
        {
            prod = string.Empty;
            return 0;
        }
    }
}
