// Stand-in for the licence server client library "LicManCliWrapper2004". No licence server can
// be reached here, so every request is refused: RequestLicenseApp answers "the licence has no
// access to the requested module" (code 79), scrambled with the request's random number the way
// the caller (LicenseWrapperSimple.RequestLicenseWin) unscrambles it. ReleaseLicenseApp releases
// nothing, since nothing was granted.
#include <cstdint>

static int32_t MzIntScramble(int32_t x)
{
    int32_t b = (int32_t)((int64_t)x * 175);
    b = b / 278;
    b = b - 25;
    b = b / 2;
    if (b < 0)
        b = -b;
    return b;
}

static const int32_t ModuleNotFound = 79;

extern "C" {

int32_t RequestLicenseApp(int32_t rndNum, const char* moduleName, const char* subModuleName,
                          int32_t versionMajor, int32_t versionMinor, int32_t maxNode1, int32_t maxNode2,
                          const char* maxNode3, const char* maxNode4, int32_t startTimer)
{
    return ModuleNotFound + MzIntScramble(rndNum);
}

void ReleaseLicenseApp(const char* moduleName, const char* subModuleName)
{
}

}
