/*
 * Stand-in for the activator library (ACU.dll) and the firmware of this computer, which aren't
 * here: the nine exports that SylaVex's ActivatorDLLManager declares, with its argument lists
 * (strings are 2-byte units, as Mono passes CharSet.Unicode). The firmware's facts are kept in a
 * settings file of Key=Value lines that SCS_ACU_SETTINGS names (ACU.settings in the current folder
 * where it isn't set); a key that the file lacks has a plain default. Configuring and
 * unconfiguring this computer write their result back to that file. Built with gcc into libACU.so
 * where the machine isn't Windows; SylaVex.dll.config maps ACU.dll to it for Mono.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef uint16_t wchar16;

#define ACU_NO_ERROR 0u
#define ACU_NOT_AMT 0xC0000063u
#define ACU_FILE_NOT_FOUND 0xC0000C81u
#define ACU_FILE_WRITE 0xC0000C82u
#define ACU_NOT_CONFIGURED 0xC0000C83u

#define KEYS 15
#define TEXT 256

static const char *keys[KEYS] = { "IsAMT", "AMTEnabled", "Version", "UUID", "FQDN", "Mobile", "CCMEnabled",
                                  "HBPSupport", "Mode", "TLSMode", "State", "EHBC", "LANLess", "HostName", "Domain" };
static char values[KEYS][TEXT];

static const char *settings_path(void)
{
    const char *path = getenv("SCS_ACU_SETTINGS");
    return path && *path ? path : "ACU.settings";
}

static int key_index(const char *key)
{
    for (int i = 0; i < KEYS; i++)
        if (strcmp(keys[i], key) == 0)
            return i;
    return -1;
}

static const char *get(const char *key) { return values[key_index(key)]; }
static unsigned get_uint(const char *key) { return (unsigned)strtoul(get(key), NULL, 0); }
static void set(const char *key, const char *value) { snprintf(values[key_index(key)], TEXT, "%s", value); }
static void set_uint(const char *key, unsigned value) { snprintf(values[key_index(key)], TEXT, "%u", value); }

/* The defaults: Intel AMT present and enabled, not configured, client control mode allowed. */
static void load(void)
{
    char host[TEXT] = "localhost";
    gethostname(host, sizeof host - 1);
    const char *defaults[KEYS] = { "1", "1", "12.0.45.1509", "4C4C4544-0042-3510-8052-B4C04F4E3132", host, "0", "1",
                                   "1", "0", "0", "0", "0", "0", "", "" };
    for (int i = 0; i < KEYS; i++)
        snprintf(values[i], TEXT, "%s", defaults[i]);
    FILE *file = fopen(settings_path(), "r");
    if (!file)
        return;
    char line[2 * TEXT];
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        char *equals = strchr(line, '=');
        if (!equals)
            continue;
        *equals = 0;
        if (key_index(line) >= 0)
            set(line, equals + 1);
    }
    fclose(file);
}

static int save(void)
{
    FILE *file = fopen(settings_path(), "w");
    if (!file)
        return 0;
    for (int i = 0; i < KEYS; i++)
        fprintf(file, "%s=%s\n", keys[i], values[i]);
    return fclose(file) == 0;
}

/* UTF-16 in, UTF-8 out (no surrogate pairs are needed for what the console sends). */
static void narrow(const wchar16 *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in && *in && n + 4 < size; in++) {
        unsigned c = *in;
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

/* ASCII text into a buffer of length units, cut to fit. */
static void widen(const char *in, wchar16 *out, int length)
{
    int n = 0;
    if (!out || length <= 0)
        return;
    for (; in && in[n] && n < length - 1; n++)
        out[n] = (unsigned char)in[n];
    out[n] = 0;
}

static const char *error_text(uint32_t code)
{
    switch (code) {
    case ACU_NO_ERROR: return "The operation completed successfully.";
    case ACU_NOT_AMT: return "This system does not support Intel AMT.";
    case ACU_FILE_NOT_FOUND: return "The profile file was not found.";
    case ACU_FILE_WRITE: return "The file could not be written.";
    case ACU_NOT_CONFIGURED: return "Intel AMT is not configured on this system.";
    default: return "Unknown error.";
    }
}

static uint32_t fail(uint32_t code, const char *detail, wchar16 *description, int length)
{
    char text[2 * TEXT];
    snprintf(text, sizeof text, "%s%s%s", error_text(code), detail && *detail ? " " : "", detail ? detail : "");
    widen(text, description, length);
    return code;
}

uint32_t IniOutput(int outputToConsole, int outputToFile, int logLevel, int verbose, wchar16 *logLocation)
{
    return ACU_NO_ERROR;
}

uint32_t SetCompatibilityMode(wchar16 *version)
{
    return ACU_NO_ERROR;
}

uint32_t GetErrorString(uint32_t errorCode, wchar16 *errorString, int errorStringLength)
{
    widen(error_text(errorCode), errorString, errorStringLength);
    return ACU_NO_ERROR;
}

uint32_t ChangeMEModeToAMT(int bmIsLogToFile)
{
    load();
    if (!get_uint("IsAMT"))
        return ACU_NOT_AMT;
    set_uint("AMTEnabled", 1);
    return save() ? ACU_NO_ERROR : ACU_FILE_WRITE;
}

uint32_t GetHostAndMEInfo(uint32_t *isAMTEnabled, uint32_t *isAMT, uint32_t *status1, uint32_t *hbpMode, uint32_t *status2,
                          wchar16 *version, int versionLength, uint32_t *isMobile, uint32_t *tlsStatus,
                          wchar16 *uuid, int uuidLength, uint32_t *isCCMEnabled, uint32_t *hbpSupport, uint32_t *configSettings,
                          wchar16 *fqdn, int fqdnLength, uint32_t timeout, int bmIsLogToFile, uint32_t *ehbcStatus,
                          uint32_t *lanLess, wchar16 *errorDescription, int errorDescriptionLength)
{
    load();
    *isAMT = get_uint("IsAMT");
    *isAMTEnabled = *isAMT ? get_uint("AMTEnabled") : 0;
    *status1 = *status2 = 0;
    *hbpMode = get_uint("Mode");
    *isMobile = get_uint("Mobile");
    *tlsStatus = get_uint("TLSMode");
    *isCCMEnabled = get_uint("CCMEnabled");
    *hbpSupport = get_uint("HBPSupport");
    *configSettings = get_uint("State");
    *ehbcStatus = get_uint("EHBC");
    *lanLess = get_uint("LANLess");
    widen(get("Version"), version, versionLength);
    widen(get("UUID"), uuid, uuidLength);
    widen(get("FQDN"), fqdn, fqdnLength);
    if (!*isAMT)
        return fail(ACU_NOT_AMT, NULL, errorDescription, errorDescriptionLength);
    return ACU_NO_ERROR;
}

uint32_t ClientControlConfiguration(wchar16 *fileName, wchar16 *encryptionPassword, int bmIsLogToFile, int bmIsDeleteFile,
                                    int reserved1, uint32_t newState, uint32_t mode, int bmIsCompatible, int bmBreakHBPSettings,
                                    uint32_t provTLSMode, wchar16 *oldMEBxPassword, wchar16 *hostName, wchar16 *domainName,
                                    wchar16 *amtVersion, wchar16 *uuid, wchar16 *networkFilePath, wchar16 *networkFilePassword,
                                    int reserved2, wchar16 *user, int userLength, wchar16 *password, int passwordLength,
                                    wchar16 *errorDescription, int errorDescriptionLength, wchar16 *domain, int domainLength,
                                    uint32_t bmEmbeddedConfiguration, uint32_t bmLANLess)
{
    char path[2 * TEXT], text[TEXT];
    load();
    if (!get_uint("IsAMT"))
        return fail(ACU_NOT_AMT, NULL, errorDescription, errorDescriptionLength);
    narrow(fileName, path, sizeof path);
    FILE *profile = fopen(path, "r");
    if (!profile)
        return fail(ACU_FILE_NOT_FOUND, path, errorDescription, errorDescriptionLength);
    fclose(profile);
    set_uint("State", 2);
    set_uint("Mode", mode);
    set_uint("TLSMode", provTLSMode);
    narrow(hostName, text, sizeof text);
    set("HostName", text);
    narrow(domainName, text, sizeof text);
    set("Domain", text);
    if (!save())
        return fail(ACU_FILE_WRITE, settings_path(), errorDescription, errorDescriptionLength);
    widen("", user, userLength);
    widen("", password, passwordLength);
    widen("", domain, domainLength);
    return ACU_NO_ERROR;
}

uint32_t Unconfigure(wchar16 *fqdn, wchar16 *provisioningRecord, wchar16 *tlsCertHandle, uint32_t mode, uint32_t bmIsCompatible,
                     wchar16 *amtVersion, int bmIsLogToFile, wchar16 *mebxPassword, wchar16 *password, wchar16 *user,
                     wchar16 *domainCertHandle, int reserved, int continueScriptIfNotFound, wchar16 *networkFilePath,
                     uint32_t timeout, wchar16 *errorDescription, int errorDescriptionLength, int reserved2)
{
    load();
    if (!get_uint("IsAMT"))
        return fail(ACU_NOT_AMT, NULL, errorDescription, errorDescriptionLength);
    if (get_uint("State") != 2)
        return fail(ACU_NOT_CONFIGURED, NULL, errorDescription, errorDescriptionLength);
    set_uint("State", 0);
    set_uint("Mode", 0);
    set_uint("TLSMode", 0);
    set("HostName", "");
    set("Domain", "");
    return save() ? ACU_NO_ERROR : fail(ACU_FILE_WRITE, settings_path(), errorDescription, errorDescriptionLength);
}

/* The setup file holds one Key=Value line for each argument that the configuration takes. */
static uint32_t write_setup(const char *name, const char *lines, wchar16 *errorDescription, int errorDescriptionLength)
{
    FILE *file = fopen(name, "w");
    if (!file || fputs(lines, file) < 0 || fclose(file) != 0)
        return fail(ACU_FILE_WRITE, name, errorDescription, errorDescriptionLength);
    return ACU_NO_ERROR;
}

uint32_t CreateUSBFile(wchar16 *currentMEBxPassword, wchar16 *newMEBxPassword, wchar16 *fileName, wchar16 *powerPackageGuid,
                       wchar16 *hostName, wchar16 *domainName, int usingDHCP, wchar16 *localHostIP, wchar16 *subnetMask,
                       wchar16 *gateway, wchar16 *dns, wchar16 *secondaryDns, int usingKVM, int enableKVM, int userConsent,
                       int enableRemoteITConsentKVM, int bmIsLogToFile, wchar16 *errorDescription, int errorDescriptionLength)
{
    wchar16 *texts[] = { currentMEBxPassword, newMEBxPassword, powerPackageGuid, hostName, domainName, localHostIP, subnetMask,
                         gateway, dns, secondaryDns };
    const char *names[] = { "CurrentMEBxPassword", "NewMEBxPassword", "PowerPackage", "HostName", "DomainName", "IP",
                            "SubnetMask", "Gateway", "DNS", "SecondaryDNS" };
    char name[2 * TEXT], lines[16 * TEXT] = "", text[TEXT], line[2 * TEXT];
    for (int i = 0; i < 10; i++) {
        narrow(texts[i], text, sizeof text);
        snprintf(line, sizeof line, "%s=%s\n", names[i], text);
        strncat(lines, line, sizeof lines - strlen(lines) - 1);
    }
    snprintf(line, sizeof line, "DHCP=%d\nKVM=%d\nEnableKVM=%d\nUserConsent=%d\nRemoteITConsentKVM=%d\n",
             usingDHCP, usingKVM, enableKVM, userConsent, enableRemoteITConsentKVM);
    strncat(lines, line, sizeof lines - strlen(lines) - 1);
    narrow(fileName, name, sizeof name);
    return write_setup(name, lines, errorDescription, errorDescriptionLength);
}

uint32_t CreateUSBFileForMultipleSystems(wchar16 *currentMEBxPassword, wchar16 *newMEBxPassword, wchar16 *fileName,
                                         wchar16 *powerPackageGuid, int amt7AndUp, int userConsent, int bmIsLogToFile,
                                         wchar16 *errorDescription, int errorDescriptionLength)
{
    char name[2 * TEXT], current[TEXT], next[TEXT], package[TEXT], lines[8 * TEXT];
    narrow(currentMEBxPassword, current, sizeof current);
    narrow(newMEBxPassword, next, sizeof next);
    narrow(powerPackageGuid, package, sizeof package);
    snprintf(lines, sizeof lines, "CurrentMEBxPassword=%s\nNewMEBxPassword=%s\nPowerPackage=%s\nAMT7AndUp=%d\nUserConsent=%d\n",
             current, next, package, amt7AndUp, userConsent);
    narrow(fileName, name, sizeof name);
    return write_setup(name, lines, errorDescription, errorDescriptionLength);
}
