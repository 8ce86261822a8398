-- The site's database: users, their payment transactions, and GetALLUserDetail, the procedure
-- that every call of Default.aspx goes through, chosen by status. Loading it again resets the data.
ALTER ROLE postgres PASSWORD 'postgres'; -- the SQL Server stand-in signs in with it over TCP
DROP FUNCTION IF EXISTS GetALLUserDetail;
DROP VIEW IF EXISTS UserDetail;
DROP TABLE IF EXISTS Transactions, Users;

CREATE TABLE Users (
    UserID serial PRIMARY KEY,
    EmailID varchar(50), FirstName varchar(50), LastName varchar(50), isActive char(1),
    UserName varchar(50), Password varchar(50), Country varchar(50), PhoneNO varchar(50)
);
CREATE TABLE Transactions (
    TransactionID serial PRIMARY KEY,
    UserID int NOT NULL REFERENCES Users,
    Source varchar(400), MonthlyPayment varchar(50), EndOfPaymentDay varchar(50)
);
CREATE VIEW UserDetail AS
    SELECT u.UserID, t.TransactionID, u.EmailID, u.FirstName, u.LastName, u.isActive, u.UserName,
           u.Password, t.Source, u.Country, u.PhoneNO, t.MonthlyPayment, t.EndOfPaymentDay
    FROM Users u JOIN Transactions t ON t.UserID = u.UserID;

CREATE FUNCTION GetALLUserDetail(status varchar, UserID int = NULL, TransactionID int = NULL,
    EmailID varchar = NULL, FirstName varchar = NULL, LastName varchar = NULL, isActive char = NULL,
    UserName varchar = NULL, Password varchar = NULL, Source varchar = NULL, Country varchar = NULL,
    PhoneNO varchar = NULL, MonthlyPayment varchar = NULL, EndOfPaymentDay varchar = NULL)
RETURNS SETOF UserDetail LANGUAGE plpgsql AS $$
#variable_conflict use_variable
DECLARE NewUserID int;
BEGIN
    IF status = 'Display' THEN
        RETURN QUERY SELECT * FROM UserDetail d ORDER BY d.UserID, d.TransactionID;
    ELSIF status = 'Add' THEN
        INSERT INTO Users (EmailID, FirstName, LastName, isActive, UserName, Password, Country, PhoneNO)
        VALUES (EmailID, FirstName, LastName, isActive, UserName, Password, Country, PhoneNO)
        RETURNING Users.UserID INTO NewUserID;
        INSERT INTO Transactions (UserID, Source, MonthlyPayment, EndOfPaymentDay)
        VALUES (NewUserID, Source, MonthlyPayment, EndOfPaymentDay);
    ELSIF status = 'Update' THEN
        UPDATE Users u SET EmailID = EmailID, FirstName = FirstName, LastName = LastName, isActive = isActive,
            UserName = UserName, Password = Password, Country = Country, PhoneNO = PhoneNO
        WHERE u.UserID = UserID;
        UPDATE Transactions t SET Source = Source, MonthlyPayment = MonthlyPayment, EndOfPaymentDay = EndOfPaymentDay
        WHERE t.TransactionID = TransactionID AND t.UserID = UserID;
    ELSIF status = 'Delete' THEN
        DELETE FROM Transactions t WHERE t.TransactionID = TransactionID;
        DELETE FROM Users u WHERE u.UserID = UserID;
    END IF;
END $$;

INSERT INTO Users (EmailID, FirstName, LastName, isActive, UserName, Password, Country, PhoneNO)
    SELECT 'user' || i || '@example.com', 'First' || i, 'Last' || i, 'Y', 'user' || i, 'pass' || i, 'India', '98000000' || i
    FROM generate_series(1, 6) i;
INSERT INTO Transactions (UserID, Source, MonthlyPayment, EndOfPaymentDay)
    SELECT UserID, 'Card', 100 * UserID, '28' FROM Users;
