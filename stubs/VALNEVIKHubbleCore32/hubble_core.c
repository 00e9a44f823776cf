/*
 * Stand-in for the VALNEVIK Hubble native core (VALNEVIKHubbleCore32.dll), which can't be had here.
 * It exports the seven functions that HubbleService reaches through HubbleCoreWrapper and writes
 * down each call as one line in the file named by HUBBLE_CORE_LOG, else hubble-core.log:
 * the function's name, the handle, then the arguments in UTF-8, tab-separated, a null as an empty field.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;

static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;
static unsigned int last_handle = 0;

/* Appends the UTF-16 string s, as UTF-8, to out; returns the new end. */
static char *append_utf8(char *out, const wchar16 *s)
{
    for (; s != NULL && *s != 0; s++)
    {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
        {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        }
        if (c < 0x80)
        {
            *out++ = (char)c;
        }
        else if (c < 0x800)
        {
            *out++ = (char)(0xC0 | c >> 6);
            *out++ = (char)(0x80 | (c & 0x3F));
        }
        else if (c < 0x10000)
        {
            *out++ = (char)(0xE0 | c >> 12);
            *out++ = (char)(0x80 | (c >> 6 & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            *out++ = (char)(0xF0 | c >> 18);
            *out++ = (char)(0x80 | (c >> 12 & 0x3F));
            *out++ = (char)(0x80 | (c >> 6 & 0x3F));
            *out++ = (char)(0x80 | (c & 0x3F));
        }
    }
    return out;
}

/* Writes one line: name, handle, then count arguments. */
static void log_call(const char *name, unsigned int handle, int count, const wchar16 **args)
{
    size_t size = strlen(name) + 16;
    for (int i = 0; i < count; i++)
    {
        for (const wchar16 *p = args[i]; p != NULL && *p != 0; p++)
        {
            size += 4;
        }
        size += 1;
    }
    char *line = malloc(size);
    if (line == NULL)
    {
        return;
    }
    char *end = line + sprintf(line, "%s\t%u", name, handle);
    for (int i = 0; i < count; i++)
    {
        *end++ = '\t';
        end = append_utf8(end, args[i]);
    }
    *end++ = '\n';

    const char *path = getenv("HUBBLE_CORE_LOG");
    pthread_mutex_lock(&log_lock);
    FILE *file = fopen(path != NULL && *path != 0 ? path : "hubble-core.log", "a");
    if (file != NULL)
    {
        fwrite(line, 1, (size_t)(end - line), file);
        fclose(file);
    }
    pthread_mutex_unlock(&log_lock);
    free(line);
}

unsigned int HubbleInitializeW(const wchar16 *aAppIdentifier, const wchar16 *aApiKey, const wchar16 *aEnvironmentIdentifier,
    const wchar16 *aCacheFilePath, const wchar16 *aAppBuildVersion, const wchar16 *aAppDisplayVersion,
    const wchar16 *aClientIdentifier, const wchar16 *aUserClassification, const wchar16 *aUserIdentifier)
{
    const wchar16 *args[] = { aAppIdentifier, aApiKey, aEnvironmentIdentifier, aCacheFilePath, aAppBuildVersion,
        aAppDisplayVersion, aClientIdentifier, aUserClassification, aUserIdentifier };
    unsigned int handle = __atomic_add_fetch(&last_handle, 1, __ATOMIC_SEQ_CST);
    log_call("HubbleInitializeW", handle, 9, args);
    return handle;
}

unsigned int HubbleFinalizeW(unsigned int aHubbleHandle)
{
    log_call("HubbleFinalizeW", aHubbleHandle, 0, NULL);
    return 0;
}

unsigned int HubbleTrackW(unsigned int aHubbleHandle, const wchar16 *featureId, const wchar16 *featureRef)
{
    const wchar16 *args[] = { featureId, featureRef };
    log_call("HubbleTrackW", aHubbleHandle, 2, args);
    return 0;
}

unsigned int HubbleTrackMetricW(unsigned int aHubbleHandle, const wchar16 *featureId, const wchar16 *featureRef, const wchar16 *eventData)
{
    const wchar16 *args[] = { featureId, featureRef, eventData };
    log_call("HubbleTrackMetricW", aHubbleHandle, 3, args);
    return 0;
}

unsigned int HubbleSetCustomAttributesW(unsigned int aHubbleHandle, const wchar16 *attributes)
{
    log_call("HubbleSetCustomAttributesW", aHubbleHandle, 1, &attributes);
    return 0;
}

unsigned int HubbleSetSessionIdW(unsigned int aHubbleHandle, const wchar16 *sessionId)
{
    log_call("HubbleSetSessionIdW", aHubbleHandle, 1, &sessionId);
    return 0;
}

unsigned int HubbleSetIdentityTokenW(unsigned int aHubbleHandle, const wchar16 *identityToken)
{
    log_call("HubbleSetIdentityTokenW", aHubbleHandle, 1, &identityToken);
    return 0;
}
