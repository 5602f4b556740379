-- База данных LanvoLia (SQL Server): таблицы, функции, представления и справочные строки.
-- Выполняется в пустой базе: sqlcmd -S <сервер> -d <база> -i LanvoLia.sql

-- Сотрудники, вход и права
CREATE TABLE Worker (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Familia nvarchar(50) NOT NULL,
    Name nvarchar(50) NOT NULL,
    Otch nvarchar(50) NOT NULL,
    Privet nvarchar(100) NOT NULL
)
GO
CREATE TABLE Access (
    Kod_work int NOT NULL REFERENCES Worker(Kod),
    Login nvarchar(50) NOT NULL UNIQUE,
    Password nvarchar(50) NOT NULL
)
GO
CREATE TABLE Prava (
    Kod_sotr int NOT NULL REFERENCES Worker(Kod),
    Bludo bit NOT NULL,
    Ingredienti bit NOT NULL,
    Postavka bit NOT NULL,
    Spisanie bit NOT NULL,
    Redaktirovanie_zakaza bit NOT NULL,
    LanvoLia bit NOT NULL
)
GO
-- Журнал кассы: Tip = 1 - открытие ('Open') и закрытие ('Close') смены
CREATE TABLE Log_Journal (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Tip int NOT NULL,
    Value nvarchar(10) NOT NULL,
    Data_log datetime NOT NULL,
    Sotr int NOT NULL REFERENCES Worker(Kod)
)
GO
CREATE TABLE ed (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Nazv nvarchar(20) NOT NULL
)
GO
-- Меню: группы, блюда и дерево (в группе Kod_Rod - подгруппа Kod_Group или блюдо Kod_Menu)
CREATE TABLE Groups (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Nazv nvarchar(50) NOT NULL
)
GO
CREATE TABLE Menu (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Nazv nvarchar(100) NOT NULL,
    ed int NOT NULL REFERENCES ed(Kod),
    Koef_Cen real NOT NULL,
    Rem bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Tree (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Kod_Rod int NOT NULL,
    Kod_Group int NULL,
    Kod_Menu int NULL REFERENCES Menu(Kod)
)
GO
-- Ингредиенты: Ves - весовой, Del - делимый, Standart_brut - вес одной штуки
CREATE TABLE Ingredient (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Nazv nvarchar(100) NOT NULL,
    ed int NOT NULL REFERENCES ed(Kod),
    Cena real NOT NULL,
    Ves bit NOT NULL,
    Del bit NOT NULL,
    Standart_brut real NOT NULL,
    Rem bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Raznovidnosti_ingr (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Kod_ingr int NOT NULL REFERENCES Ingredient(Kod),
    Nazv nvarchar(100) NOT NULL,
    Rem bit NOT NULL DEFAULT 0
)
GO
-- Состав блюда
CREATE TABLE Sostav (
    Kod_menu int NOT NULL REFERENCES Menu(Kod),
    Kod_ingr int NOT NULL REFERENCES Ingredient(Kod),
    Razn int NULL REFERENCES Raznovidnosti_ingr(Kod),
    Kol_brut real NOT NULL,
    Kol_nett real NOT NULL
)
GO
-- Товар ингредиента: Kol_ed единиц по Kol_ob единиц ингредиента
CREATE TABLE Tovari (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Ingr int NOT NULL REFERENCES Ingredient(Kod),
    Nazv nvarchar(100) NOT NULL,
    ed int NOT NULL REFERENCES ed(Kod),
    Kol_ed int NOT NULL,
    Kol_ob real NOT NULL,
    Srok int NOT NULL,
    Rem bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Postavshiki (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Naim nvarchar(100) NOT NULL,
    Inn nvarchar(20) NOT NULL,
    Bik nvarchar(20) NOT NULL,
    Address nvarchar(200) NOT NULL,
    Tel nvarchar(20) NOT NULL,
    Manager nvarchar(100) NOT NULL,
    Rem bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE Postavka (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Sotr int NOT NULL REFERENCES Worker(Kod),
    Data_post datetime NOT NULL,
    Postav int NOT NULL REFERENCES Postavshiki(Kod)
)
GO
CREATE TABLE Sostav_postavki (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Kod_postavki int NOT NULL REFERENCES Postavka(Kod) ON DELETE CASCADE,
    Tovar int NOT NULL REFERENCES Tovari(Kod),
    Razn int NULL REFERENCES Raznovidnosti_ingr(Kod),
    kol real NOT NULL,
    Cena_tov real NOT NULL
)
GO
-- Списания
CREATE TABLE Prichina (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Naim nvarchar(50) NOT NULL
)
GO
CREATE TABLE Spisanie (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Kod_tovara int NOT NULL REFERENCES Tovari(Kod),
    Razn int NULL REFERENCES Raznovidnosti_ingr(Kod),
    Kol real NOT NULL,
    prichina int NOT NULL REFERENCES Prichina(Kod),
    Sotr int NOT NULL REFERENCES Worker(Kod),
    Date_sp datetime NOT NULL,
    Comment nvarchar(200) NOT NULL
)
GO
-- Заказы кассы: Status 1 и 4 идут в выручку; позиция хранит цену блюда на момент заказа
CREATE TABLE Status (
    Kod int PRIMARY KEY,
    Nazv nvarchar(30) NOT NULL
)
GO
CREATE TABLE Zakaz (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Data_z datetime NOT NULL,
    Kod_Sotr int NOT NULL REFERENCES Worker(Kod),
    Status int NOT NULL REFERENCES Status(Kod)
)
GO
CREATE TABLE Sostav_zakaza (
    Kod int IDENTITY(1,1) PRIMARY KEY,
    Kod_zakaza int NOT NULL REFERENCES Zakaz(Kod),
    Kod_menu int NOT NULL REFERENCES Menu(Kod),
    Kol int NOT NULL,
    Cena real NOT NULL
)
GO

-- Функции
CREATE FUNCTION dbo.Null_val (@val int) RETURNS int
AS BEGIN RETURN ISNULL(@val, 0) END
GO
CREATE FUNCTION dbo.Null_str (@val nvarchar(200)) RETURNS nvarchar(200)
AS BEGIN RETURN ISNULL(@val, N'') END
GO
CREATE FUNCTION dbo.Null_val_float (@val float) RETURNS float
AS BEGIN RETURN ISNULL(@val, 0) END
GO
-- Блюдо было в заказе
CREATE FUNCTION dbo.check_menu (@kod int) RETURNS bit
AS BEGIN RETURN CASE WHEN EXISTS (SELECT 1 FROM Sostav_zakaza WHERE Kod_menu = @kod) THEN 1 ELSE 0 END END
GO
-- В группе есть блюдо или подгруппа
CREATE FUNCTION dbo.check_group (@kod int) RETURNS bit
AS BEGIN RETURN CASE WHEN EXISTS (SELECT 1 FROM Tree T INNER JOIN Menu M ON T.Kod_Menu = M.Kod WHERE T.Kod_Rod = @kod AND M.Rem = 0)
    OR EXISTS (SELECT 1 FROM Tree WHERE Kod_Rod = @kod AND Kod_Group IS NOT NULL) THEN 1 ELSE 0 END END
GO

-- Представления
-- Блюдо: выход (нетто, штучные ингредиенты по весу штуки) и цена (себестоимость брутто, округленная, на коэффициент)
CREATE VIEW _Menu AS
SELECT M.Kod AS Kod_Menu, M.Nazv AS Nazv_Menu,
    ROUND(SUM(CASE WHEN I.Del = 1 THEN S.Kol_nett ELSE S.Kol_nett * I.Standart_brut END), 3) AS Kol,
    ed.Nazv AS Nazv_ed, ROUND(SUM(I.Cena * S.Kol_brut), 0) * M.Koef_Cen AS Cena, M.Rem
FROM Menu M INNER JOIN ed ON M.ed = ed.Kod
    INNER JOIN Sostav S ON S.Kod_menu = M.Kod INNER JOIN Ingredient I ON S.Kod_ingr = I.Kod
GROUP BY M.Kod, M.Nazv, ed.Nazv, M.Koef_Cen, M.Rem
GO
-- Позиции заказа, Cena - сумма позиции
CREATE VIEW _Zakaz AS
SELECT SZ.Kod_zakaza AS Kod_Zakaz, M.Nazv AS Nazv_Menu, SZ.Kol, SZ.Kol * SZ.Cena AS Cena
FROM Sostav_zakaza SZ INNER JOIN Menu M ON SZ.Kod_menu = M.Kod
GO
-- Закрытые смены: открытие и следующая за ним запись смены (закрытие), заказы и выручка между ними
CREATE VIEW _Smena AS
SELECT S.*, CASE WHEN S.KolZak = 0 THEN 0 ELSE ROUND(S.Viruchka / S.KolZak, 2) END AS SrCh
FROM (
    SELECT O.Kod AS KodSmeni, RTRIM(WO.Familia) + ' ' + RTRIM(WO.Name) AS SotrOpen, O.Data_log AS DataOpen,
        RTRIM(WC.Familia) + ' ' + RTRIM(WC.Name) AS SotrClose, C.Data_log AS DataClose,
        DATEDIFF(mi, O.Data_log, C.Data_log) / 60 AS HourSmena, DATEDIFF(mi, O.Data_log, C.Data_log) % 60 AS MinuteSmena,
        (SELECT COUNT(Z.Kod) FROM Zakaz Z
            WHERE Z.Data_z > O.Data_log AND Z.Data_z <= C.Data_log AND Z.Status IN (1, 4)) AS KolZak,
        (SELECT dbo.Null_val_float(ROUND(SUM(ZZ.Cena), 2)) FROM _Zakaz ZZ INNER JOIN Zakaz Z ON ZZ.Kod_Zakaz = Z.Kod
            WHERE Z.Data_z > O.Data_log AND Z.Data_z <= C.Data_log AND Z.Status IN (1, 4)) AS Viruchka
    FROM Log_Journal O
        INNER JOIN Log_Journal C ON C.Kod = (SELECT TOP 1 L.Kod FROM Log_Journal L WHERE L.Tip = 1 AND L.Kod > O.Kod ORDER BY L.Kod)
        INNER JOIN Worker WO ON O.Sotr = WO.Kod INNER JOIN Worker WC ON C.Sotr = WC.Kod
    WHERE O.Tip = 1 AND O.Value = 'Open' AND C.Value = 'Close'
) S
GO
-- Остаток в единицах ингредиента: поставки минус списания и составы блюд проведенных заказов
CREATE VIEW Sklad AS
SELECT I.Nazv AS Ingr, ISNULL(R.Nazv, N'') AS Razn, SUM(D.Kol) AS Ostatok, ed.Nazv
FROM (
    SELECT T.Ingr, Sp.Razn, Sp.kol * T.Kol_ed * T.Kol_ob AS Kol
    FROM Sostav_postavki Sp INNER JOIN Tovari T ON Sp.Tovar = T.Kod
    UNION ALL
    SELECT T.Ingr, S.Razn, -S.Kol * T.Kol_ed * T.Kol_ob
    FROM Spisanie S INNER JOIN Tovari T ON S.Kod_tovara = T.Kod
    UNION ALL
    SELECT S.Kod_ingr, S.Razn, -S.Kol_brut * SZ.Kol
    FROM Sostav_zakaza SZ INNER JOIN Zakaz Z ON SZ.Kod_zakaza = Z.Kod INNER JOIN Sostav S ON S.Kod_menu = SZ.Kod_menu
    WHERE Z.Status IN (1, 4)
) D INNER JOIN Ingredient I ON D.Ingr = I.Kod INNER JOIN ed ON I.ed = ed.Kod
    LEFT JOIN Raznovidnosti_ingr R ON D.Razn = R.Kod
GROUP BY I.Kod, I.Nazv, R.Kod, R.Nazv, ed.Nazv
GO

-- Справочные строки
INSERT INTO Groups (Nazv) VALUES (N'Главная')
GO
INSERT INTO Status (Kod, Nazv) VALUES (1, N'Оплачен'), (2, N'Отменён'), (3, N'Открыт'), (4, N'Выдан')
GO
INSERT INTO ed (Nazv) VALUES (N'кг'), (N'л'), (N'шт'), (N'порц')
GO
INSERT INTO Prichina (Naim) VALUES (N'Порча'), (N'Истёк срок годности'), (N'Бой'), (N'Недостача')
GO
