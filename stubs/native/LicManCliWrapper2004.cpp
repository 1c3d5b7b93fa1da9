// Stand-in for the licence server client library "LicManCliWrapper2004". No licence server can
// be reached here, so every request is refused: RequestLicenseApp answers "the licence has no
// access to the requested module" (code 79), scrambled with the request's random number the way
// the caller (LicenseWrapperSimple.RequestLicenseWin) unscrambles it.
#include <cstdint>
#include <cstring>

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

int32_t ConfirmAllLicensesApp()
{
    return ModuleNotFound;
}

int32_t GetErrMsg(int32_t errNum, char* errMsg)
{
    const char* text = errNum == ModuleNotFound ? "The license has no access to the requested module." : "License error.";
    std::strcpy(errMsg, text);
    return 0;
}

int32_t GetMaxNodesByModuleName(const char* moduleName, int64_t* maxNode1, int64_t* maxNode2,
                                char* maxNode3, char* maxNode4)
{
    *maxNode1 = 0;
    *maxNode2 = 0;
    maxNode3[0] = 0;
    maxNode4[0] = 0;
    return ModuleNotFound;
}

}
