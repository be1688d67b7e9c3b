/* Stand-in for the G-Round playtest SDK (libGRoundSDK.so, imported by GRoundManager): no signed-in user and no game id. */
typedef void (*LogsCallback)(int a_iLogLevel, const char *a_strLogReceived);

const char *gAuthGetUserUuid(void)
{
    return "";
}

const char *gAuthGetGameId(void)
{
    return "";
}

void gInitialize(void)
{
}

void gRegisterForLogs(LogsCallback a_delOnLogGenerated)
{
}

int gAnalyticsInit(const char *game_id, const char *user_id)
{
    return 0;
}

int gAnalyticsGameEnter(const char *game_id, const char *user_id)
{
    return 0;
}

int gAnalyticsGameExit(const char *game_id, const char *user_id)
{
    return 0;
}

int gAnalyticsSpecial(const char *game_id, const char *user_id, const char *log_content)
{
    return 0;
}
