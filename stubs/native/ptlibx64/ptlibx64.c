/* Stand-in for ptlibx64.dll, the 64-bit licence library: ProductLicensedEx always answers "not licensed". */
#define API __attribute__((visibility("default")))
API int ProductLicensedEx(const char *product, int number, int feature, int errmsg)
{
    (void)product; (void)number; (void)feature; (void)errmsg;
    return 0;
}
