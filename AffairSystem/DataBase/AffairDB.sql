-- AffairSystem 数据库结构，首次连接时由此建库
CREATE TABLE UserList (
    UserID TEXT PRIMARY KEY,
    UserName TEXT,
    [PassWord] TEXT,
    CreateDate DATETIME,
    LastLogin DATETIME,
    IsAutoLogin BIT,
    BellType INTEGER,
    DaysCount INTEGER,
    PassWordAsk TEXT,
    PassWordAnswer TEXT,
    uRemark TEXT,
    IsUpdate BIT,
    IsWelcome BIT,
    ADType INTEGER
);

CREATE TABLE AffairList (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    AffairName TEXT,
    Detail TEXT,
    BeginDate DATETIME,
    EndDate DATETIME,
    BeginTime TEXT,
    IsNeedDate BIT,
    IsNeedTime BIT,
    IsNeedBell BIT,
    CycleType INTEGER,
    CycleCount INTEGER,
    WeekList TEXT,
    DayList TEXT,
    CreateUser TEXT,
    CreateDate DATETIME,
    TypeID INTEGER,
    IsPrivate BIT,
    IsDone BIT,
    FaceIndex INTEGER
);

CREATE TABLE AffairType (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeName TEXT,
    AffairName TEXT,
    Detail TEXT,
    Color INTEGER,
    CreateUser TEXT,
    TypeOrder INTEGER,
    FontSize INTEGER,
    IsItalic BIT,
    IsBold BIT,
    IsUnderline BIT
);

CREATE TABLE Diary (
    Id INTEGER PRIMARY KEY AUTOINCREMENT,
    Title TEXT,
    Summary TEXT,
    Content TEXT,
    Weather INTEGER,
    Humor INTEGER,
    CreateDate DATETIME,
    CreateTime TEXT,
    CreateUser TEXT
);

-- 初始用户：admin / 123456
INSERT INTO UserList (UserID, UserName, [PassWord], CreateDate, LastLogin, IsAutoLogin, BellType, DaysCount, PassWordAsk, PassWordAnswer, uRemark, IsUpdate, IsWelcome, ADType)
VALUES ('admin', '管理员', '123456', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 1, 0, '', '', '', 0, 0, 0);
