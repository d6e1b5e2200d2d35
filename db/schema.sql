CREATE TABLE 得意先マスター (id serial PRIMARY KEY, 名称 text NOT NULL, フリガナ text, 取引有り boolean NOT NULL DEFAULT true);
CREATE TABLE メーカーマスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE メーカー部署マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 納入方法マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 工程概要マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 入手資料マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 得意先担当者マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 手配先マスター (id serial PRIMARY KEY, 名称 text NOT NULL);
CREATE TABLE 社員マスター (社員id serial PRIMARY KEY, 氏名 text NOT NULL, 退社日 date);

CREATE TABLE 業務マスター (
	業務id serial PRIMARY KEY,
	指示書no text NOT NULL UNIQUE,
	jobname text, 見積書no text, 得意先id int, メーカー text, 事業部 text, 担当者id int, 担当者 text, 連絡先 text, email text,
	工程概要1 text, 工程概要2 text, 工程概要3 text, 工程概要4 text, 工程概要5 text,
	入手資料1 text, 入手資料2 text, 入手資料3 text, 入手資料4 text,
	備考 text, データフォルダ text, 受注日 date, 納入日 date, 納入時間 text, 納入方法 text, 営業担当者 text, 登録者id int
);

CREATE TABLE 部品表 (業務id int, 行no int, 部品名称 text, データ名 text, 手配先id int, 備考 text);
